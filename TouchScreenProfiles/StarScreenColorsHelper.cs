/*
 * Declares P/Invoke bindings for three functions that uxtheme.dll exports only by ordinal, so each
 * is bound through an EntryPoint of the form "#n" and gets its C# name here.
 */
using System;
using System.Runtime.InteropServices;

namespace TouchScreenProfiles
{
    /// <summary>
    /// Windows' immersive colour functions in uxtheme.dll, which exports them by ordinal only.
    /// </summary>
    internal static class StarScreenColorsHelper
    {
        /// <summary>
        /// Each bool parameter here marshals by default as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint = "#98")]
        public static extern uint GetImmersiveUserColorSetPreference(bool bForceCheckRegistry, bool bSkipCheckOnFail);

        [DllImport("uxtheme.dll", EntryPoint = "#96")]
        public static extern uint GetImmersiveColorTypeFromName(IntPtr pName);

        [DllImport("uxtheme.dll", EntryPoint = "#95")]
        public static extern uint GetImmersiveColorFromColorSetEx(uint dwImmersiveColorSet, uint dwImmersiveColorType,
            bool bIgnoreHighContrast, uint dwHighContrastCacheMode);
    }
}
