namespace M2CplKeypad.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Este código fue generado automáticamente por StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("M2CplKeypad.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string StringApply {
            get {
                return ResourceManager.GetString("StringApply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string StringCancel {
            get {
                return ResourceManager.GetString("StringCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to open KVM over IP keypad driver.
        ///
        ///This program will now close..
        ///.
        /// </summary>
        public static string StringErrorOpeningDriver {
            get {
                return ResourceManager.GetString("StringErrorOpeningDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keypad Backlight:.
        /// </summary>
        public static string StringKeypadBright {
            get {
                return ResourceManager.GetString("StringKeypadBright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string StringOk {
            get {
                return ResourceManager.GetString("StringOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alt + Print Screen.
        /// </summary>
        public static string StringProgAltPrtScn {
            get {
                return ResourceManager.GetString("StringProgAltPrtScn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backspace.
        /// </summary>
        public static string StringProgBackspace {
            get {
                return ResourceManager.GetString("StringProgBackspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Application.
        /// </summary>
        public static string StringProgCamera {
            get {
                return ResourceManager.GetString("StringProgCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close App.
        /// </summary>
        public static string StringProgCloseApp {
            get {
                return ResourceManager.GetString("StringProgCloseApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle Windows Apps.
        /// </summary>
        public static string StringProgCycleWindowsApps {
            get {
                return ResourceManager.GetString("StringProgCycleWindowsApps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En/Dis Touchscreen.
        /// </summary>
        public static string StringProgEnDisTouchscreen {
            get {
                return ResourceManager.GetString("StringProgEnDisTouchscreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esc.
        /// </summary>
        public static string StringProgEsc {
            get {
                return ResourceManager.GetString("StringProgEsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F1.
        /// </summary>
        public static string StringProgF1 {
            get {
                return ResourceManager.GetString("StringProgF1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F10.
        /// </summary>
        public static string StringProgF10 {
            get {
                return ResourceManager.GetString("StringProgF10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F11.
        /// </summary>
        public static string StringProgF11 {
            get {
                return ResourceManager.GetString("StringProgF11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F12.
        /// </summary>
        public static string StringProgF12 {
            get {
                return ResourceManager.GetString("StringProgF12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F2.
        /// </summary>
        public static string StringProgF2 {
            get {
                return ResourceManager.GetString("StringProgF2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F3.
        /// </summary>
        public static string StringProgF3 {
            get {
                return ResourceManager.GetString("StringProgF3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F4.
        /// </summary>
        public static string StringProgF4 {
            get {
                return ResourceManager.GetString("StringProgF4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F5.
        /// </summary>
        public static string StringProgF5 {
            get {
                return ResourceManager.GetString("StringProgF5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F6.
        /// </summary>
        public static string StringProgF6 {
            get {
                return ResourceManager.GetString("StringProgF6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F7.
        /// </summary>
        public static string StringProgF7 {
            get {
                return ResourceManager.GetString("StringProgF7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F8.
        /// </summary>
        public static string StringProgF8 {
            get {
                return ResourceManager.GetString("StringProgF8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F9.
        /// </summary>
        public static string StringProgF9 {
            get {
                return ResourceManager.GetString("StringProgF9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Console.
        /// </summary>
        public static string StringProgLockConsole {
            get {
                return ResourceManager.GetString("StringProgLockConsole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Windows Orientation.
        /// </summary>
        public static string StringProgLockOrientation {
            get {
                return ResourceManager.GetString("StringProgLockOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close Magnifier.
        /// </summary>
        public static string StringProgMagClose {
            get {
                return ResourceManager.GetString("StringProgMagClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnifier Zoom In.
        /// </summary>
        public static string StringProgMagZoomIn {
            get {
                return ResourceManager.GetString("StringProgMagZoomIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnifier Zoom Out.
        /// </summary>
        public static string StringProgMagZoomOut {
            get {
                return ResourceManager.GetString("StringProgMagZoomOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize.
        /// </summary>
        public static string StringProgMaximize {
            get {
                return ResourceManager.GetString("StringProgMaximize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimize.
        /// </summary>
        public static string StringProgMinimize {
            get {
                return ResourceManager.GetString("StringProgMinimize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimize All.
        /// </summary>
        public static string StringProgMinimizeAll {
            get {
                return ResourceManager.GetString("StringProgMinimizeAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Window Left.
        /// </summary>
        public static string StringProgMoveWindowLeft {
            get {
                return ResourceManager.GetString("StringProgMoveWindowLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Window Right.
        /// </summary>
        public static string StringProgMoveWindowRight {
            get {
                return ResourceManager.GetString("StringProgMoveWindowRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Devices Charm.
        /// </summary>
        public static string StringProgOpenDevicesCharm {
            get {
                return ResourceManager.GetString("StringProgOpenDevicesCharm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Search Charm.
        /// </summary>
        public static string StringProgOpenSearchCharm {
            get {
                return ResourceManager.GetString("StringProgOpenSearchCharm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Settings Charm.
        /// </summary>
        public static string StringProgOpenSettingsCharm {
            get {
                return ResourceManager.GetString("StringProgOpenSettingsCharm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Share Charm.
        /// </summary>
        public static string StringProgOpenShareCharm {
            get {
                return ResourceManager.GetString("StringProgOpenShareCharm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Screen.
        /// </summary>
        public static string StringProgPrtScn {
            get {
                return ResourceManager.GetString("StringProgPrtScn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programmable Buttons:.
        /// </summary>
        public static string StringProgrammableButtons {
            get {
                return ResourceManager.GetString("StringProgrammableButtons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulate Attention Sequence.
        /// </summary>
        public static string StringProgSAS {
            get {
                return ResourceManager.GetString("StringProgSAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Grab.
        /// </summary>
        public static string StringProgScreenGrab {
            get {
                return ResourceManager.GetString("StringProgScreenGrab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search for Comps.
        /// </summary>
        public static string StringProgSearchForComps {
            get {
                return ResourceManager.GetString("StringProgSearchForComps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Desktop.
        /// </summary>
        public static string StringProgShowDesktop {
            get {
                return ResourceManager.GetString("StringProgShowDesktop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch Tasks.
        /// </summary>
        public static string StringProgSwitchTasks {
            get {
                return ResourceManager.GetString("StringProgSwitchTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task Manager.
        /// </summary>
        public static string StringProgTaskManager {
            get {
                return ResourceManager.GetString("StringProgTaskManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle Magnifier.
        /// </summary>
        public static string StringProgToggleMagnifier {
            get {
                return ResourceManager.GetString("StringProgToggleMagnifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle Screen Keybd.
        /// </summary>
        public static string StringProgToggleScreenKeybd {
            get {
                return ResourceManager.GetString("StringProgToggleScreenKeybd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vert Maximize.
        /// </summary>
        public static string StringProgVertMaximize {
            get {
                return ResourceManager.GetString("StringProgVertMaximize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Down.
        /// </summary>
        public static string StringProgVolumeDown {
            get {
                return ResourceManager.GetString("StringProgVolumeDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Up.
        /// </summary>
        public static string StringProgVolumeUp {
            get {
                return ResourceManager.GetString("StringProgVolumeUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Context.
        /// </summary>
        public static string StringProgWindowsContext {
            get {
                return ResourceManager.GetString("StringProgWindowsContext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Explorer.
        /// </summary>
        public static string StringProgWindowsExplorer {
            get {
                return ResourceManager.GetString("StringProgWindowsExplorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KVM over IP: Keypad.
        /// </summary>
        public static string StringTitle {
            get {
                return ResourceManager.GetString("StringTitle", resourceCulture);
            }
        }
    }
}
