/*
 * Lets the user pick one of five touch profiles and writes it into the touch controller by running
 * an external updater found in g_targetDir. The constructor closes a second instance and reads the
 * registry. OnLoad then checks for the updater, has GetVersion parse what the controller reports,
 * and has CheckForProfiles find the matching files on disk. Each button handler hands a Process to
 * UpdateProfile, which runs the write, reset and calibrate stages, each timed by waitForHasExited.
 * State lives in the g_ fields, so CheckForExe (g_targetExe) and GetVersion (g_manType) must run
 * before CheckForProfiles and any update.
 */
using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;


namespace TouchScreenProfiles
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        // The following strings are the locations and names of the executeables that are called by this program,
        // and the strings that are used as arguments for the executeables.
        // NOTE: the process of changing a profile is:
        // the update is done by running the updater with -wxv and the *.xcfg as the parameter,
        // followed by the updater with -reset and then with -calib.
        private string g_targetExe;
        /// <summary>
        /// The five profile file names that CheckForProfiles finds on disk for the controller's
        /// family. Each stays null when no file matches its pattern, and CheckForProfiles reports
        /// that as missing profiles.
        /// </summary>
        private string g_fstConfigFileName;
        private string g_finConfigFileName;
        private string g_styConfigFileName;
        private string g_wetConfigFileName;
        private string g_gloveConfigFileName;
        /// <summary>
        /// Profile file name the controller reports, built by GetVersion. A button handler replaces
        /// it with the name of the file it just handled. Comparing it with the on-disk names
        /// decides whether a write is needed.
        /// </summary>
        private string g_pelneroProfileFileName;
        /// <summary>
        /// Both are set by GetVersion. The first holds the firmware prefix of the decoded reply,
        /// and the second holds the profile part with "v" inserted, which is shown in HeaderText.
        /// </summary>
        private string g_dawarVerStr;
        private string g_pelneroVerStr;
        /// <summary>
        /// Profile code cut from the reported profile. OnLoad compares it with FST, FIN, STY, WET
        /// and GLV to choose which button to highlight.
        /// </summary>
        private string g_profileType;
        /// <summary>
        /// Read from the registry by UpdateModeFromRegistry; it chooses the accent color and the
        /// logo.
        /// </summary>
        private string g_osType;

        // strings for messages
        private string g_targetExeMissing;
        /// <summary>
        /// Filled from Properties.Resources in OnLoad and null until then, so only OnLoad and code
        /// that runs after it may show them.
        /// </summary>
        private string g_profileUpdateFailed;
        private string g_profileUpdateToQuickFail;
        private string g_profileUpdateTimeOutFail;
        private string g_profileFinStyUpdating;
        private string g_profileFingerUpdating;
        private string g_profileStylusUpdating;
        private string g_profileWetUpdating;
        private string g_profileWetBluntStylus;
        private string g_profileGloveUpdating;
        private string g_profileGloveBluntStylus;
        private string g_versionGetFailed;
        private string g_noProfileVersion;
        private string g_invalidProfileType;
        private string g_failedToFindProfiles;
        private string g_profileVerMismatch;
        private string g_profileNoPreviousVer;
        private string g_enableFailed;
        private string g_disableFailed;
        private string g_progTimeout;
        private string g_progToShort;
        private string g_msgCaption;
        private string g_badManType;

        /// <summary>
        /// Controller family chosen by GetVersion from the firmware designation. It stays 0 when
        /// the designation matches none of the known ones; CheckForProfiles then searches nothing,
        /// and every profile name stays null.
        /// </summary>
        private int g_manType;

        /// <summary>
        /// Family codes stored in g_manType; each one selects a single set of file patterns in
        /// CheckForProfiles.
        /// </summary>
        private const int dawarOrig = 1;
        private const int dawarManA = 2;
        private const int dawarManB = 3;
        private const int usmpOrig = 4;

        /// <summary>
        /// Status codes shared by GetVersion, CheckForProfiles and waitForHasExited. processSuccess
        /// is 0, so an updater exit code of 0, which waitForHasExited passes through, also counts
        /// as success.
        /// </summary>
        private const int processSuccess = 0;
        private const int missingProfileFiles = 64429;
        private const int badManType = 64430;
        private const int processFail = 44778;
        private const int missingVersion = 21301;

        /// <summary>
        /// Set by UpdateModeFromRegistry in the constructor, before OnLoad colors the header, the
        /// progress bar and the current button with it.
        /// </summary>
        private Color g_accentColor;

        private const int versionStrStart = 0;
        private const int versionBeginOffset = 257; //up 2 from what is should be since there are foreground characters that need to be stripped off
        private const int versionEndOffset = 114;
        private const int versionEndLength = 3;
        private const int dawarVerOffset = 7;
        /// <summary>
        /// Each of these three is the length of the firmware prefix a family puts before the
        /// profile part: 9 for DW, 13 for FW and 22 for US. pelneroVerOffset is also the index
        /// inside the profile part where "v" is inserted.
        /// </summary>
        private const int pelneroVerOffset = 9;
        private const int pelneroNewVerOffset = 13;
        private const int pelneroUSMICROVerOffset = 22;
        /// <summary>
        /// Together with pelneroTypeEndClean, cuts the profile code out of g_pelneroVerStr: drop
        /// the first 5 characters, then drop the 8 that follow the next 3.
        /// </summary>
        private const int pelneroTypeOffset = 5;
        private const int pelneroTypeEndClean = 8;
        /// <summary>
        /// Length of the profile part after the prefix; ".xcfg" is inserted at this index to form a
        /// file name.
        /// </summary>
        private const int pelneroFileNameOffset = 15;

        /// <summary>
        /// The updater is polled up to 100 times, sleeping 190 ms between polls, which is about 19
        /// seconds before waitForHasExited gives up.
        /// </summary>
        private const int waitHasExitTimeout = 100;
        private const int hasExitTimer = 190;

        /// <summary>
        /// Set from the TabletMode registry value by UpdateModeFromRegistry, and false on any read
        /// error.
        /// </summary>
        private bool tabletModeEnabled;

        /// <summary>
        /// Sent to an earlier instance's window so that a minimized window comes back after it is
        /// raised.
        /// </summary>
        private static int WM_SYSCOMMAND = 0x0112;
        private static int SC_RESTORE = 0xF120;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        
        /// <summary>
        /// Lets bringAppToForeground see whether Alt is already held (high bit 0x8000). If it is
        /// not, the method presses and releases Alt itself, because a synthetic key press counts as
        /// recent input when SetForegroundWindow decides whether to switch.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, IntPtr dwExtraInfo);

        private const int SPI_GETFOREGROUNDLOCKTIMEOUT = 0x2000;
        private const int SPI_SETFOREGROUNDLOCKTIMEOUT = 0x2001;
        private const int SPIF_SENDWININICHANGE = 0x2;
        private const int SPIF_UPDATEINIFILE = 0x01;

        private const uint ASFW_ANY = 0xFFFFFFFF;
        private const int VK_MENU = 0x12;
        private const int KEYEVENTF_EXTENDEDKEY = 1;
        private const int KEYEVENTF_KEYUP = 2;

        [DllImport("user32.dll")]
        internal static extern bool SendMessage(
           IntPtr hWnd, int msg, int wParam, int lParam);

         [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
         private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Constructor
        /// This is where the handler gets attached for Loaded, after the window
        /// is completely up.
        /// </summary>
        public MainWindow()
        {
            
            // When another instance is running, it has just been raised, so this one closes before
            // building any UI. The return keeps the handlers below from being attached.
            if (bringAppToForeground())
            {
                Close();
                return;
            }

            this.InitializeComponent();

            // OnLoad awaits the updater, so it runs once the window has loaded rather than
            // blocking construction.
            this.Loaded += new RoutedEventHandler(OnLoad);
            this.Button1.Click += new RoutedEventHandler(OnButton1Click);
            this.Button2.Click += new RoutedEventHandler(OnButton2Click);
            this.Button3.Click += new RoutedEventHandler(OnButton3Click);
            this.Button4.Click += new RoutedEventHandler(OnButton4Click);
            this.Button5.Click += new RoutedEventHandler(OnButton5Click);

            // Return pressed on a focused button also starts that button's profile change, through
            // the KeyUp handlers below.
            Button1.KeyUp += new KeyEventHandler(OnButton1KeyUp);
            Button2.KeyUp += new KeyEventHandler(OnButton2KeyUp);
            Button3.KeyUp += new KeyEventHandler(OnButton3KeyUp);
            Button4.KeyUp += new KeyEventHandler(OnButton4KeyUp);
            Button5.KeyUp += new KeyEventHandler(OnButton5KeyUp);

            this.SizeChanged += windowSizeChanged;

            // Must run before OnLoad, which reads g_osType and g_accentColor for the logo and
            // colors.
            UpdateModeFromRegistry();

        }

        /// <summary>
        /// Fixed folder that holds both the updater and the *.xcfg profiles. CheckForExe and
        /// CheckForProfiles search only here, and every process started here uses it as its working
        /// directory.
        /// </summary>
        private string g_targetDir = @"C:\Program Files\DorneBex\Profiles";
        private string g_baseTargetExe = @"MxtUpdater.exe";
        /// <summary>
        /// Updater arguments. The profile write takes a file name after its trailing space, and
        /// UpdateProfile runs the reset and calibrate stages after it.
        /// </summary>
        private string g_targetProfileArgs = @"-wxv ";
        private string g_targetReset = @"-reset";
        private string g_targetCalib = @"-calib";
        /// <summary>
        /// Register-write arguments passed unchanged by EnableTouch and DisableTouch; the two
        /// strings differ only in their second value.
        /// </summary>
        private string g_targetDigiEnable = @"-regw=T43[0] 0x8d 0x00 0x00 0x00 0x00 0x00 0x64 0x00 0x00 0x00 0x00 0x00 0x00 0x00 0x00";
        private string g_targetDigiDisable = @"-regw=T43[0] 0x8c 0x00 0x00 0x00 0x00 0x00 0x64 0x00 0x00 0x00 0x00 0x00 0x00 0x00 0x00";
        /// <summary>
        /// Register read whose console output GetVersion decodes.
        /// </summary>
        private string g_targetVersionArgs = @"-regr=T38[0x00] 0x26";
        /// <summary>
        /// GetFiles patterns, five per controller family. The two digits after the profile code
        /// select the family: 00 for dawarOrig, 01 for dawarManA, 02 for dawarManB and 03 for
        /// usmpOrig. The * matches the version part.
        /// </summary>
        private string g_fstDWBaseCfgFileName = @"M2TP-FST-00.*.xcfg";
        private string g_finDWBaseCfgFileName = @"M2TP-FIN-00.*.xcfg";
        private string g_styDWBaseCfgFileName = @"M2TP-STY-00.*.xcfg";
        private string g_wetDWBaseCfgFileName = @"M2TP-WET-00.*.xcfg";
        private string g_gloveDWBaseCfgFileName = @"M2TP-GLV-00.*.xcfg";
        private string g_fstFWaBaseCfgFileName = @"M2TP-FST-01.*.xcfg";
        private string g_finFWaBaseCfgFileName = @"M2TP-FIN-01.*.xcfg";
        private string g_styFWaBaseCfgFileName = @"M2TP-STY-01.*.xcfg";
        private string g_wetFWaBaseCfgFileName = @"M2TP-WET-01.*.xcfg";
        private string g_gloveFWaBaseCfgFileName = @"M2TP-GLV-01.*.xcfg";
        private string g_fstFWbBaseCfgFileName = @"M2TP-FST-02.*.xcfg";
        private string g_finFWbBaseCfgFileName = @"M2TP-FIN-02.*.xcfg";
        private string g_styFWbBaseCfgFileName = @"M2TP-STY-02.*.xcfg";
        private string g_wetFWbBaseCfgFileName = @"M2TP-WET-02.*.xcfg";
        private string g_gloveFWbBaseCfgFileName = @"M2TP-GLV-02.*.xcfg";
        private string g_fstUSMPBaseCfgFileName = @"M2TP-FST-03.*.xcfg";
        private string g_finUSMPBaseCfgFileName = @"M2TP-FIN-03.*.xcfg";
        private string g_styUSMPBaseCfgFileName = @"M2TP-STY-03.*.xcfg";
        private string g_wetUSMPBaseCfgFileName = @"M2TP-WET-03.*.xcfg";
        private string g_gloveUSMPBaseCfgFileName = @"M2TP-GLV-03.*.xcfg";
        /// <summary>
        /// Two-character prefixes that GetVersion compares with the start of the decoded reply to
        /// pick a parsing branch. "v" is inserted into version strings, and ".xcfg" is inserted to
        /// build a file name.
        /// </summary>
        private string g_dw = @"DW";
        private string g_fw = @"FW";
        private string g_us = @"US";
        private string g_v = @"v";
        private string g_xcfg = @".xcfg";
        /// <summary>
        /// Full firmware designations, compared with the first 7 characters (22 for the last one)
        /// to set g_manType.
        /// </summary>
        private string g_DW01812 = @"DW01812";
        private string g_FW00532 = @"FW00532";
        private string g_FW00844 = @"FW00844";
        private string g_USMICRO = @"USMP-T070-080128MCP-A2";
        /// <summary>
        /// Values that UpdateModeFromRegistry and OnLoad compare with g_osType to choose the accent
        /// color and the logo.
        /// </summary>
        private string g_Mesa2 = @"Mesa2";
        private string g_MFG = @"MFG";
        private string g_Generic = @"Generic";
        private string g_FC5000 = @"FC-5000";
        private string g_SHC5000 = @"SHC5000";

        /// <summary>
        /// Pack-relative image paths; OnLoad loads one of them as the logo.
        /// </summary>
        private string g_imagePathMesa2 = @"/Assets/Mesa-Logo-White.png";
        private string g_imagePathFC5000 = @"/Assets/FC-5000.png";
        private string g_imagePathSHC5000 = @"/Assets/SHC5000.png";

        /// <summary>
        /// Accent colors chosen by UpdateModeFromRegistry: blue for three known OS types and orange
        /// for everything else.
        /// </summary>
        private Color g_juniperBlueColor = Color.FromArgb(0xFF, 0x00, 0x76, 0xD7);
        private Color g_juniperOrangeColor = Color.FromArgb(0xFF, 0xEE, 0x76, 0x00);
        /// <summary>
        /// The lighter gray marks the button just pressed while its update runs; the darker gray
        /// marks the others.
        /// </summary>
        private Color g_buttonFaceNotSelectedColor = Color.FromArgb(0xFF, 0x6A, 0x6A, 0x6A);
        private Color g_buttonFaceSelectedColor = Color.FromArgb(0xFF, 0xB4, 0xB4, 0xB4);
        private Color g_textProblemColor = Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);
        /// <summary>
        /// Marks a controller profile that differs from the matching file on disk, or a profile
        /// code that could not be read.
        /// </summary>
        private Color g_verMismatchColor = Color.FromArgb(0xFF, 0xEE, 0x00, 0x76);

        /// <summary>
        /// Runs once after the window loads. It fills the message strings and sets the colors and
        /// logo, then checks in order for the updater, the controller version and the profile
        /// files, closing the window with a message at the first failure. On success it highlights
        /// the profile the controller reports, and on a mismatch it offers to rewrite it by calling
        /// the matching click handler.
        /// </summary>
        private async void OnLoad(object sender, RoutedEventArgs e)
        {
            // Local Variables
            int result;
            MessageBoxResult mbr;
            // verMismatch is set when the controller's profile name differs from the disk file of
            // the same type, or when no known type was reported. noPreviousVer marks only the
            // second case.
            bool verMismatch = false;
            bool noPreviousVer = false;
            Uri uriSource = null;

            Marshal.FreeHGlobal(Marshal.StringToHGlobalUni(ImmersiveColors.ImmersiveStartSelectionBackground.ToString()));

            //Messages that make up the user interface
            g_targetExeMissing      = Properties.Resources.StringTargetExeMissing;
            g_profileUpdateFailed   = Properties.Resources.StringProfileUpdateFailed;
            g_profileUpdateToQuickFail = Properties.Resources.StringProfileUpdateToQuickFail;
            g_profileUpdateTimeOutFail = Properties.Resources.StringProfileUpdateTimeOutFail;
            g_profileFinStyUpdating = Properties.Resources.StringProfileFinStyUpdating;
            g_profileFingerUpdating = Properties.Resources.StringProfileFingerUpdating;
            g_profileStylusUpdating = Properties.Resources.StringProfileStylusUpdating;
            g_profileWetUpdating    = Properties.Resources.StringProfileWetUpdating;
            g_profileWetBluntStylus = Properties.Resources.StringProfileWetBluntStylus;
            g_profileGloveUpdating  = Properties.Resources.StringProfileGloveUpdating;
            g_profileGloveBluntStylus = Properties.Resources.StringProfileGloveBluntStylus;
            g_versionGetFailed      = Properties.Resources.StringVersionGetFailed;
            g_noProfileVersion      = Properties.Resources.StringNoProfileVersion;
            g_invalidProfileType    = Properties.Resources.StringInvalidProfileType;
            g_failedToFindProfiles  = Properties.Resources.StringFailedToFindProfiles;
            g_profileVerMismatch    = Properties.Resources.StringProfileVerMismatch;
            g_profileNoPreviousVer  = Properties.Resources.StringProfileNoPreviousVer;
            g_enableFailed          = Properties.Resources.StringEnableFailed;
            g_disableFailed         = Properties.Resources.StringDisableFailed;
            g_progTimeout           = Properties.Resources.StringProgTimeout;
            g_progToShort           = Properties.Resources.StringProgToShort;
            g_msgCaption            = Properties.Resources.StringMsgCaption;
            g_badManType            = Properties.Resources.StringBadManufacturerType;

            // Set the button colors
            Button1.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            // Every button starts dark gray; only the controller's current profile is recolored
            // below.
            Button2.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button3.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button4.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button5.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);
            ProgressBar.Foreground = new SolidColorBrush(g_accentColor);
            
            // set the OS logo picture
            if (string.Equals(g_osType, g_FC5000))
            {
                uriSource = new Uri(g_imagePathFC5000, UriKind.RelativeOrAbsolute);
            }
            else if (string.Equals(g_osType, g_SHC5000))
            {
                uriSource = new Uri(g_imagePathSHC5000, UriKind.RelativeOrAbsolute);
            }
            else if (string.Equals(g_osType, g_Mesa2) || string.Equals(g_osType, g_MFG))
            {
                uriSource = new Uri(g_imagePathMesa2, UriKind.RelativeOrAbsolute);
            }

            // Stays null for the Generic type and for any value not matched above, so Logo1 is
            // left unchanged.
            if (uriSource != null)
            {
                BitmapImage logo = new BitmapImage();

                // BeginInit and EndInit bracket the property set, so the bitmap loads once with
                // its final UriSource.
                logo.BeginInit();
                logo.UriSource = uriSource;
                logo.EndInit();
                Logo1.Source = logo;
                Logo1.UpdateLayout();
            }

            // Check to see if we can access targeted exe
            if (!CheckForExe())
            {
                // If not then stop doing anything and just tell user to fix the error.
                MessageBox.Show(g_targetExeMissing, g_msgCaption, MessageBoxButton.OK);
                // Stops here, before GetVersion, because every later step runs g_targetExe.
                Close();
                return;
            }

            //Loading: Extract the current profile running from the touch controller
            // All four outcomes of GetVersion end in a message and Close, except success.
            result = await GetVersion();
            // On success GetVersion has set g_manType, g_profileType, g_pelneroVerStr and
            // g_pelneroProfileFileName, and all of them are used below.
            if (result == processSuccess)
            {
                // we assume run time state is determined by the dawr firmware currently present.
                // it would take too much time and effort to determine what firmware supports what
                // dig and rubysapphire states.

                result = CheckForProfiles();
                // CheckForProfiles relies on the g_manType that GetVersion set to pick its file
                // patterns.
                if (result == missingProfileFiles)
                {
                    // abort message that we are missing the profiles
                    MessageBox.Show(g_failedToFindProfiles, g_msgCaption, MessageBoxButton.OK);
                    Close();
                    return;
                }

                // Set the version string
                HeaderText.Text = g_pelneroVerStr;

                // Set the button background for the profile that is in the touch controller
                if (string.Equals(g_profileType, "FST"))
                {
                    // The names match only when the controller and the disk hold the same version
                    // of this profile. Otherwise the button and header take the mismatch color.
                    if (string.Equals(g_pelneroProfileFileName, g_fstConfigFileName))
                    {
                        Button1.Background = new SolidColorBrush(g_accentColor);
                    }
                    else
                    {
                        Button1.Background = new SolidColorBrush(g_verMismatchColor);
                        HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                        verMismatch = true;
                    }

                    // Focus moves to the controller's profile button so that Return acts on it.
                    Button1.Focus();
                }
                else if (string.Equals(g_profileType, "FIN"))
                {
                    if (string.Equals(g_pelneroProfileFileName, g_finConfigFileName))
                    {
                        Button2.Background = new SolidColorBrush(g_accentColor);
                    }
                    else
                    {
                        Button2.Background = new SolidColorBrush(g_verMismatchColor);
                        HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                        verMismatch = true;
                    }

                    Button2.Focus();
                }
                else if (string.Equals(g_profileType, "STY"))
                {
                    if (string.Equals(g_pelneroProfileFileName, g_styConfigFileName))
                    {
                        Button3.Background = new SolidColorBrush(g_accentColor);
                    }
                    else
                    {
                        Button3.Background = new SolidColorBrush(g_verMismatchColor);
                        HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                        verMismatch = true;
                    }

                    Button3.Focus();
                }
                else if (string.Equals(g_profileType, "WET"))
                {
                    if (string.Equals(g_pelneroProfileFileName, g_wetConfigFileName))
                    {
                        Button4.Background = new SolidColorBrush(g_accentColor);
                    }
                    else
                    {
                        Button4.Background = new SolidColorBrush(g_verMismatchColor);
                        HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                        verMismatch = true;
                    }

                    Button4.Focus();
                }
                else if (string.Equals(g_profileType, "GLV"))
                {
                    if (string.Equals(g_pelneroProfileFileName, g_gloveConfigFileName))
                    {
                        Button5.Background = new SolidColorBrush(g_accentColor);
                    }
                    else
                    {
                        Button5.Background = new SolidColorBrush(g_verMismatchColor);
                        HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                        verMismatch = true;
                    }

                    Button5.Focus();
                }
                else
                {
                    // we didn't get a profile version.
                    // fst is the default profile but there is no way to be sure that 
                    // the profile is there.
                    Button1.Focus();
                    // No known type was reported, so the header shows the no-version message and
                    // the first profile is treated as the target.
                    HeaderText.Text = g_noProfileVersion;
                    Button1.Background = new SolidColorBrush(g_verMismatchColor);
                    HeaderText.Foreground = new SolidColorBrush(g_verMismatchColor);
                    verMismatch = true;
                    noPreviousVer = true;
                    // Forcing FST makes the OK branch below call OnButton1Click, which writes the
                    // first profile.
                    g_profileType = "FST";
                }
            }
            else if (result == missingVersion)
            {
                // abort message that we are missing the profile version
                MessageBox.Show(g_noProfileVersion, g_msgCaption, MessageBoxButton.OK);
                // Each failure path closes the window before the raise and prompt steps below.
                Close();
                return;
            }
            else if (result == processFail)
            {
                MessageBox.Show(g_versionGetFailed, g_msgCaption, MessageBoxButton.OK);
                Close();
                return;
            }
            else if (result == badManType)
            {
                MessageBox.Show(g_badManType, g_msgCaption, MessageBoxButton.OK);
                Close();
                return;
            }

            // move app to the top but not if there was a problem
            this.Topmost = true;
            // Setting Topmost and then clearing it raises the window above others once without
            // leaving it always on top. The return value of bringAppToForeground is ignored here.
            this.Topmost = false;
            bringAppToForeground();

            if (verMismatch)
            {
                // With no readable profile only OK is offered. A mismatch offers OK or Cancel, and
                // Cancel leaves the controller as it is.
                if (noPreviousVer)
                {
                    mbr = MessageBox.Show(g_profileNoPreviousVer, g_msgCaption, MessageBoxButton.OK);
                }
                else
                {
                    // warn about possibility of overwrite of user area
                    mbr = MessageBox.Show(g_profileVerMismatch, g_msgCaption, MessageBoxButton.OKCancel);
                }

                if (mbr == MessageBoxResult.OK)
                {
                    // Calls the same handler a click would. That handler writes the disk file
                    // whenever g_pelneroProfileFileName differs from it, which is what the check
                    // above found for a reported type.
                    if (string.Equals(g_profileType, "FST"))
                    {
                        OnButton1Click(sender, e);
                    }
                    else if (string.Equals(g_profileType, "FIN"))
                    {
                        OnButton2Click(sender, e);
                    }
                    else if (string.Equals(g_profileType, "STY"))
                    {
                        OnButton3Click(sender, e);
                    }
                    else if (string.Equals(g_profileType, "WET"))
                    {
                        OnButton4Click(sender, e);
                    }
                    else if (string.Equals(g_profileType, "GLV"))
                    {
                        OnButton5Click(sender, e);
                    }

                }
            }
        }

        /// <summary>
        /// Fills the five config-name fields with files in g_targetDir that match the patterns for
        /// g_manType, and returns missingProfileFiles if any field is still null. Each foreach
        /// keeps the last file GetFiles returns, so when several versions match only one survives;
        /// when none match, the field keeps its earlier value. An unknown g_manType, such as 0,
        /// searches nothing.
        /// </summary>
        private int CheckForProfiles()
        {
            // CheckForExe, which OnLoad runs first, has already confirmed that g_targetDir exists.
            DirectoryInfo d = new DirectoryInfo(g_targetDir);

            if (g_manType == dawarOrig)
            {
                foreach (FileInfo file in d.GetFiles(g_fstDWBaseCfgFileName))
                {
                    g_fstConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_finDWBaseCfgFileName))
                {
                    g_finConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_styDWBaseCfgFileName))
                {
                    g_styConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_wetDWBaseCfgFileName))
                {
                    g_wetConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_gloveDWBaseCfgFileName))
                {
                    g_gloveConfigFileName = file.Name;
                }
            }
            else if (g_manType == dawarManA)
            {
                foreach (FileInfo file in d.GetFiles(g_fstFWaBaseCfgFileName))
                {
                    g_fstConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_finFWaBaseCfgFileName))
                {
                    g_finConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_styFWaBaseCfgFileName))
                {
                    g_styConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_wetFWaBaseCfgFileName))
                {
                    g_wetConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_gloveFWaBaseCfgFileName))
                {
                    g_gloveConfigFileName = file.Name;
                }
            }
            else if (g_manType == dawarManB)
            {
                foreach (FileInfo file in d.GetFiles(g_fstFWbBaseCfgFileName))
                {
                    g_fstConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_finFWbBaseCfgFileName))
                {
                    g_finConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_styFWbBaseCfgFileName))
                {
                    g_styConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_wetFWbBaseCfgFileName))
                {
                    g_wetConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_gloveFWbBaseCfgFileName))
                {
                    g_gloveConfigFileName = file.Name;
                }
            }
            else if (g_manType == usmpOrig)
            {
                foreach (FileInfo file in d.GetFiles(g_fstUSMPBaseCfgFileName))
                {
                    g_fstConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_finUSMPBaseCfgFileName))
                {
                    g_finConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_styUSMPBaseCfgFileName))
                {
                    g_styConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_wetUSMPBaseCfgFileName))
                {
                    g_wetConfigFileName = file.Name;
                }

                foreach (FileInfo file in d.GetFiles(g_gloveUSMPBaseCfgFileName))
                {
                    g_gloveConfigFileName = file.Name;
                }
            }

            // Example: if no M2TP-GLV-02 file exists for dawarManB, g_gloveConfigFileName stays
            // null and the whole check fails, even when the other four files are present.
            if (g_fstConfigFileName == null  ||
                g_finConfigFileName == null ||
                g_styConfigFileName == null ||
                g_wetConfigFileName == null ||
                g_gloveConfigFileName == null)
            {
                return missingProfileFiles;
            }

            return processSuccess;
        }

        /// <summary>
        /// Succeeds only if the updater exists in g_targetDir. g_targetExe keeps its full path,
        /// since a start without the shell doesn't look in the WorkingDirectory.
        /// </summary>
        private bool CheckForExe()
        {
            DirectoryInfo d = new DirectoryInfo(g_targetDir);

            if (!d.Exists)
            {
                return false;
            }

            // The pattern has no wildcard, so only the updater's own name matches, and g_targetExe
            // stays null when that file is absent.
            foreach (var file in d.GetFiles(g_baseTargetExe))
            {
                g_targetExe = file.FullName;
            }

            if (g_targetExe == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks for processes with the app's name, raises and restores the first one found, and
        /// returns true only when more than one exists. The count includes this process, so true
        /// means an earlier instance is running and the caller should close. OnLoad also calls it
        /// to raise its own window and ignores the result.
        /// </summary>
        private bool bringAppToForeground()
        {
            //should only have up to two processes, the minimized window and active window
            if (Process.GetProcessesByName("Touchscreen Profiles").Any())
            {
                //set old instance to foreground
                Process priorInstance = Process.GetProcessesByName("Touchscreen Profiles").First();

                if (priorInstance != null)
                {
                    bool pressedAlt = false;

                    IntPtr h = priorInstance.MainWindowHandle;
                    // Alt is pressed before SetForegroundWindow and released after. pressedAlt
                    // ensures that only a key this code pressed is released.
                    if ((GetAsyncKeyState(VK_MENU) & 0x8000) == 0)
                    {
                        pressedAlt = true;
                        keybd_event(VK_MENU, 0, KEYEVENTF_EXTENDEDKEY, IntPtr.Zero);
                    }

                    SetForegroundWindow(h);

                    if (pressedAlt)
                    {
                        keybd_event(VK_MENU, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, IntPtr.Zero);
                    }
                    
                    // SC_RESTORE returns a minimized window to its normal size; it is sent even
                    // when the window is already visible.
                    SendMessage(h, WM_SYSCOMMAND, SC_RESTORE, 0);

                    // Counted again after the switch; a single process means only this one is
                    // running.
                    if (Process.GetProcessesByName("Touchscreen Profiles").Count() > 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the registry to determine if OS is in Tablet Mode and which OS type is installed
        /// </summary>
        private void UpdateModeFromRegistry()
        {
            try
            {
                // Registry.GetValue returns the default 0 when the value is missing and null when
                // the key is missing. Casting null throws, and the catch below treats that as
                // tablet mode off.
                if ((int)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ImmersiveShell", "TabletMode", 0) == 1)
                {
                    tabletModeEnabled = true;
                }
                else
                {
                    tabletModeEnabled = false;
                } 
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred enabling touch: {0},{1}", ex.Message, ex.StackTrace);
                tabletModeEnabled = false;
            }

            try
            {
                RegistryKey regKey;
                // Opening the view that matches the OS bitness lets a 32-bit build still read the
                // 64-bit hive.
                if (Environment.Is64BitOperatingSystem)
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                else
                    regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

                using (regKey)
                using (RegistryKey deviceKey = regKey.OpenSubKey(@"SOFTWARE\DorneBex"))
                {
                    // A missing subkey or OSType value throws here, and the catch then falls back
                    // to the same values as an unknown type.
                    g_osType = deviceKey.GetValue("OSType").ToString();
                }

                // Three known types take the blue accent. Any other value is replaced, so OnLoad
                // shows the fallback logo with the orange accent.
                if (string.Equals(g_osType, g_FC5000))
                {
                    g_accentColor = g_juniperBlueColor;
                }
                else if (string.Equals(g_osType, g_SHC5000))
                {
                    g_accentColor = g_juniperBlueColor;
                }
                else if (string.Equals(g_osType, g_Generic))
                {
                    g_accentColor = g_juniperBlueColor;
                }
                else
                {
                    g_osType = g_Mesa2;
                    g_accentColor = g_juniperOrangeColor;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred enabling touch: {0},{1}", ex.Message, ex.StackTrace);
                g_osType = g_Mesa2;
                g_accentColor = g_juniperOrangeColor;
                return;
            }
        }

        /// <summary>
        /// Copies the new rendered size into Width and Height, so the explicit size follows the
        /// actual size after a resize.
        /// </summary>
        public void windowSizeChanged(Object sender, SizeChangedEventArgs e)
        {
            Size size = e.NewSize;
            this.Width = size.Width;
            this.Height = size.Height;
        }

       
        /// <summary>
        /// Calls OS API to get system color based on desktop color set 
        /// and immersive type 
        /// </summary>
        /// <param name="pElementName">
        /// Name of element to get system color for (can be located in ImmersiveColors class)
        /// </param>
        /// <returns>System's Color location in theme (Dark/Light)</returns>
        private static Color GetColor(IntPtr pElementName)
        {
            // Takes ownership of pElementName and frees it with FreeCoTaskMem right after the type
            // lookup. The caller must therefore allocate it with CoTaskMem and must not use it
            // afterwards.
            uint uiColorSetPreference = StarScreenColorsHelper.GetImmersiveUserColorSetPreference(false, false);
            uint immersiveColorTypeFromName = StarScreenColorsHelper.GetImmersiveColorTypeFromName(pElementName);
            Marshal.FreeCoTaskMem(pElementName);
            uint colorDword = StarScreenColorsHelper.GetImmersiveColorFromColorSetEx(uiColorSetPreference,
                immersiveColorTypeFromName, false, 0);
            // The returned DWORD is split highest byte first, and the bytes are read as alpha,
            // blue, green and red from high to low. Example: 0xFF112233 gives alpha 0xFF, red
            // 0x33, green 0x22 and blue 0x11.
            byte[] colorArray = new byte[4];
            colorArray[0] = (byte)((colorDword & 0xFF000000) >> 24);
            colorArray[1] = (byte)((colorDword & 0x00FF0000) >> 16);
            colorArray[2] = (byte)((colorDword & 0x0000FF00) >> 8);
            colorArray[3] = (byte)(colorDword & 0x000000FF);

            return Color.FromArgb(colorArray[0], colorArray[3], colorArray[2], colorArray[1]);
        }
        
        /// <summary>
        /// Highlights the pressed button. Only when the controller's profile differs from the first
        /// profile file on disk does it lock all buttons, show the progress bar and await the
        /// write. It then shows that file's version in the header, records the file as the
        /// controller's profile and unlocks the buttons. The other four handlers follow the same
        /// steps with their own file and message.
        /// </summary>
        private async void OnButton1Click(object sender, RoutedEventArgs e)
        {
            Button1.Background = new SolidColorBrush(g_buttonFaceSelectedColor);
            Button2.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button3.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button4.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button5.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);

            // We don't know how long the process is going to be, so we can't report the progress exactly.
            // But animate the progress bar to say we're always doing something.

            if (!string.Equals(g_pelneroProfileFileName, g_fstConfigFileName))
            {
                // changing the profile, so disable controls
                Button1.IsEnabled = false;
                // With Button1 above, disabling every button keeps a second click or Return press
                // from starting another run while this one is awaited.
                Button2.IsEnabled = false;
                Button3.IsEnabled = false;
                Button4.IsEnabled = false;
                Button5.IsEnabled = false;

                // now enable the progress bar
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Visibility = Visibility.Visible;
                // Starts at 0; waitForHasExited adds 1 per poll during the write and sets 100 when
                // the write ends.
                ProgressBar.Value = 0;

                HeaderText.Text = g_profileFinStyUpdating;

                await UpdateFingerStylusProfile();
            }

            // Turns the file name back into the reported version form, which relies on names 20
            // characters long. Example: inserting "v" at index 9 turns "M2TP-FST-00.123.xcfg" into
            // "M2TP-FST-v00.123.xcfg", and Remove(16, 5) drops ".xcfg". The result is the same
            // text GetVersion puts in g_pelneroVerStr.
            StringBuilder sb = new StringBuilder(g_fstConfigFileName);
            sb.Insert(pelneroVerOffset, g_v);
            sb.Remove(16, 5);
            HeaderText.Text = sb.ToString();
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);

            // Later clicks on this button skip the write because the names now match.
            g_pelneroProfileFileName = g_fstConfigFileName;

            //now disable the progress bar and enable everything else
            ProgressBar.Visibility = Visibility.Hidden;
            Button1.IsEnabled = true;
            Button1.Background = new SolidColorBrush(g_accentColor);
            Button2.IsEnabled = true;
            Button3.IsEnabled = true;
            Button4.IsEnabled = true;
            Button5.IsEnabled = true;

            Button1.Focus();
        }

        /// <summary>
        /// Same steps as OnButton1Click for the second profile file, with its own updating message.
        /// </summary>
        private async void OnButton2Click(object sender, RoutedEventArgs e)
        {
            Button2.Background = new SolidColorBrush(g_buttonFaceSelectedColor);
            Button1.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button3.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button4.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button5.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);

            if (!string.Equals(g_pelneroProfileFileName, g_finConfigFileName))
            {
                Button2.IsEnabled = false;
                Button1.IsEnabled = false;
                Button3.IsEnabled = false;
                Button4.IsEnabled = false;
                Button5.IsEnabled = false;

                // now enable the progress bar
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Visibility = Visibility.Visible;
                ProgressBar.Value = 0;

                HeaderText.Text = g_profileFingerUpdating;

                await UpdateFingerProfile();
            }


            StringBuilder sb = new StringBuilder(g_finConfigFileName);
            sb.Insert(pelneroVerOffset, g_v);
            sb.Remove(16, 5);
            HeaderText.Text = sb.ToString();
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);

            g_pelneroProfileFileName = g_finConfigFileName;

            //now disable the progress bar and enable everything else
            ProgressBar.Visibility = Visibility.Hidden;
            Button2.IsEnabled = true;
            Button2.Background = new SolidColorBrush(g_accentColor);
            Button1.IsEnabled = true;
            Button3.IsEnabled = true;
            Button4.IsEnabled = true;
            Button5.IsEnabled = true;

            Button2.Focus();
        }

        /// <summary>
        /// Same steps as OnButton1Click for the third profile file, with its own updating message.
        /// </summary>
        private async void OnButton3Click(object sender, RoutedEventArgs e)
        {
            Button3.Background = new SolidColorBrush(g_buttonFaceSelectedColor);
            Button1.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button2.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button4.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button5.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);

            if (!string.Equals(g_pelneroProfileFileName, g_styConfigFileName))
            {
                Button3.IsEnabled = false;
                Button1.IsEnabled = false;
                Button2.IsEnabled = false;
                Button4.IsEnabled = false;
                Button5.IsEnabled = false;

                // now enable the progress bar
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Visibility = Visibility.Visible;
                ProgressBar.Value = 0;

                HeaderText.Text = g_profileStylusUpdating;

                await UpdateStylusProfile();
            }

            StringBuilder sb = new StringBuilder(g_styConfigFileName);
            sb.Insert(pelneroVerOffset, g_v);
            sb.Remove(16, 5);
            HeaderText.Text = sb.ToString();
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);

            g_pelneroProfileFileName = g_styConfigFileName;

            //now disable the progress bar and enable everything else
            ProgressBar.Visibility = Visibility.Hidden;
            Button3.IsEnabled = true;
            Button3.Background = new SolidColorBrush(g_accentColor);
            Button1.IsEnabled = true;
            Button2.IsEnabled = true;
            Button4.IsEnabled = true;
            Button5.IsEnabled = true;

            Button3.Focus();
        }

        /// <summary>
        /// Same steps as OnButton1Click for the fourth profile file, followed by an extra notice
        /// once the buttons are back.
        /// </summary>
        private async void OnButton4Click(object sender, RoutedEventArgs e)
        {
            Button4.Background = new SolidColorBrush(g_buttonFaceSelectedColor);
            Button1.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button2.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button3.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button5.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);

            if (!string.Equals(g_pelneroProfileFileName, g_wetConfigFileName))
            {
                Button4.IsEnabled = false;
                Button1.IsEnabled = false;
                Button2.IsEnabled = false;
                Button3.IsEnabled = false;
                Button5.IsEnabled = false;

                // now enable the progress bar
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Visibility = Visibility.Visible;
                ProgressBar.Value = 0;

                HeaderText.Text = g_profileWetUpdating;

                await UpdateWetProfile();
            }

            StringBuilder sb = new StringBuilder(g_wetConfigFileName);
            sb.Insert(pelneroVerOffset, g_v);
            sb.Remove(16, 5);
            HeaderText.Text = sb.ToString();
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);

            g_pelneroProfileFileName = g_wetConfigFileName;

            //now disable the progress bar and enable everything else
            ProgressBar.Visibility = Visibility.Hidden;
            Button4.IsEnabled = true;
            Button4.Background = new SolidColorBrush(g_accentColor);
            Button1.IsEnabled = true;
            Button2.IsEnabled = true;
            Button3.IsEnabled = true;
            Button5.IsEnabled = true;

            // Shown on every click of this button, including when the write was skipped.
            MessageBox.Show(g_profileWetBluntStylus, g_msgCaption, MessageBoxButton.OK);

            Button4.Focus();
        }

        /// <summary>
        /// Same steps as OnButton1Click for the fifth profile file, with its own extra notice at
        /// the end.
        /// </summary>
        private async void OnButton5Click(object sender, RoutedEventArgs e)
        {
            Button5.Background = new SolidColorBrush(g_buttonFaceSelectedColor);
            Button4.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button1.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button2.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);
            Button3.Background = new SolidColorBrush(g_buttonFaceNotSelectedColor);

            if (!string.Equals(g_pelneroProfileFileName, g_gloveConfigFileName))
            {
                Button5.IsEnabled = false;
                Button4.IsEnabled = false;
                Button1.IsEnabled = false;
                Button2.IsEnabled = false;
                Button3.IsEnabled = false;

                // now enable the progress bar
                ProgressBar.IsIndeterminate = false;
                ProgressBar.Visibility = Visibility.Visible;
                ProgressBar.Value = 0;

                HeaderText.Text = g_profileGloveUpdating;

                await UpdateGloveProfile();
            }


            StringBuilder sb = new StringBuilder(g_gloveConfigFileName);
            sb.Insert(pelneroVerOffset, g_v);
            sb.Remove(16, 5);
            HeaderText.Text = sb.ToString();
            HeaderText.Foreground = new SolidColorBrush(g_accentColor);

            g_pelneroProfileFileName = g_gloveConfigFileName;

            //now disable the progress bar and enable everything else
            ProgressBar.Visibility = Visibility.Hidden;
            Button5.IsEnabled = true;
            Button5.Background = new SolidColorBrush(g_accentColor);
            Button4.IsEnabled = true;
            Button1.IsEnabled = true;
            Button2.IsEnabled = true;
            Button3.IsEnabled = true;

            MessageBox.Show(g_profileGloveBluntStylus, g_msgCaption, MessageBoxButton.OK);

            Button5.Focus();
        }

        /// <summary>
        /// Moves focus to this button on any key release and treats Return as a click, passing the
        /// key event on as the routed args.
        /// </summary>
        private void OnButton1KeyUp(object sender, KeyEventArgs e)
        {
            Button1.Focus();

            if (e.Key == Key.Return)
            {
                OnButton1Click(sender, e);
            }
        }

        private void OnButton2KeyUp(object sender, KeyEventArgs e)
        {
            Button2.Focus();

            if (e.Key == Key.Return)
            {
                OnButton2Click(sender, e);
            }
        }

        private void OnButton3KeyUp(object sender, KeyEventArgs e)
        {
            Button3.Focus();

            if (e.Key == Key.Return)
            {
                OnButton3Click(sender, e);
            }
        }

        private void OnButton4KeyUp(object sender, KeyEventArgs e)
        {
            Button4.Focus();

            if (e.Key == Key.Return)
            {
                OnButton4Click(sender, e);
            }
        }

        private void OnButton5KeyUp(object sender, KeyEventArgs e)
        {
            Button5.Focus();

            if (e.Key == Key.Return)
            {
                OnButton5Click(sender, e);
            }
        }

        /// <summary>
        /// Builds a hidden updater process with the profile-write argument and the first profile's
        /// file name, then lets UpdateProfile run it along with the reset and calibrate stages. The
        /// using declaration disposes the process only after all three stages have been awaited.
        /// </summary>
        private async Task UpdateFingerStylusProfile()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            // Example: "-wxv " plus "M2TP-FST-00.123.xcfg" gives "-wxv M2TP-FST-00.123.xcfg". The
            // name carries no folder; the working directory is g_targetDir, where CheckForProfiles
            // found the file.
            p.StartInfo.Arguments = g_targetProfileArgs + g_fstConfigFileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            await UpdateProfile(p);
        }

        /// <summary>
        /// Same as UpdateFingerStylusProfile, with the second profile's file name.
        /// </summary>
        private async Task UpdateFingerProfile()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetProfileArgs + g_finConfigFileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            await UpdateProfile(p);
        }

        /// <summary>
        /// Same as UpdateFingerStylusProfile, with the third profile's file name.
        /// </summary>
        private async Task UpdateStylusProfile()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetProfileArgs + g_styConfigFileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            await UpdateProfile(p);
        }

        /// <summary>
        /// Same as UpdateFingerStylusProfile, with the fourth profile's file name.
        /// </summary>
        private async Task UpdateWetProfile()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetProfileArgs + g_wetConfigFileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            await UpdateProfile(p);
        }
        
        /// <summary>
        /// Same as UpdateFingerStylusProfile, with the fifth profile's file name.
        /// </summary>
        private async Task UpdateGloveProfile()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetProfileArgs + g_gloveConfigFileName;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            await UpdateProfile(p);
        }

        /// <summary>
        /// Runs the updater's register read, waits without progress, decodes the output into text
        /// and parses it according to the two-character firmware prefix. On success it sets
        /// g_dawarVerStr, g_pelneroVerStr, g_pelneroProfileFileName, g_profileType and g_manType. A
        /// failed or timed-out run returns processFail, output that is too short returns
        /// missingVersion, and an unknown prefix or US designation returns badManType.
        /// </summary>
        private async Task<int> GetVersion()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetVersionArgs;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Output can only be redirected without the shell, and ReadToEndAsync needs that
            // redirect.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();

            // Standard output is read while waiting. This way the updater can't block on a full
            // output pipe, and neither the window nor the time limit waits on the read.
            Task<string> rawRead = p.StandardOutput.ReadToEndAsync();

            // Returns the updater's exit code, or processFail after about 19 seconds; any nonzero
            // code goes to the processFail branch below.
            int retVal = await waitForHasExited(p, false);
            string verStr;
            string mfgStr;
            string fwDesignation;

            if (retVal == processSuccess)
            {
                string rawStr = await rawRead;

                //check for enough information to not overrun the string
                if (string.IsNullOrEmpty(rawStr) || rawStr.Length < versionBeginOffset)
                {
                    // The first 257 characters are removed next, so shorter output cannot hold a
                    // reply.
                    return missingVersion;
                }

                // need a patch for launching updates before version is cleared from touch buffers
                // incorrect version goots prepended to "ROK!" which also must be removed.
                verStr = rawStr.Remove(versionStrStart, versionBeginOffset);
                // "ROK" is removed wherever it occurs, not only at the start.
                verStr = verStr.Replace("ROK", "");

                // Splits on single spaces; the empty tokens that runs of spaces produce are
                // skipped below.
                string[] splitStr = verStr.Trim().Split(' ');

                var sb = new StringBuilder();

                foreach (string s in splitStr)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Each token is read as one hexadecimal byte, so every nonempty token must
                        // be a hex value that fits in a byte.
                        var x = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);

                        // Zero bytes are dropped wherever they appear, so padding adds no
                        // characters.
                        if (x == 0)
                        {
                            // We don't need to consider the 0 length status.
                            continue;
                        }
                        // The cast maps the byte straight to the char with the same code.
                        sb.Append((char)x);
                    }
                }

                // 23 characters is the shortest decoded text accepted. The "US" branch alone needs
                // 22 characters for its designation. Each branch then also needs the 15-character
                // profile part after its prefix.
                if (string.IsNullOrEmpty(sb.ToString()) || (sb.Length < 23))
                {
                    //not long enough... we found the command but not the response.
                    return missingVersion;
                }

                mfgStr = sb.ToString();
                // The two-character prefix picks the branch, and each branch checks its own
                // minimum length before cutting the string.
                fwDesignation = sb.ToString(versionStrStart, 2);

                if (string.Equals(fwDesignation, g_dw))
                {
                    // The prefix plus the 15-character profile part: DW needs 9 + 15 = 24
                    // characters, FW needs 28 and US needs 37.
                    if (mfgStr.Length < pelneroVerOffset + pelneroFileNameOffset)
                        return missingVersion;
                    // Remove with one argument keeps the first 9 characters, which is the prefix.
                    // The two-argument form below keeps everything after it.
                    g_dawarVerStr = mfgStr.Remove(pelneroVerOffset);
                    // Example with the profile part "M2TP-FST-00.123" after the prefix:
                    // g_pelneroVerStr becomes "M2TP-FST-v00.123" and g_pelneroProfileFileName
                    // becomes "M2TP-FST-00.123.xcfg". For g_profileType, dropping 5 characters
                    // gives "FST-v00.123", and dropping the 8 after the first 3 leaves "FST".
                    g_pelneroVerStr = mfgStr.Remove(versionStrStart, pelneroVerOffset).Insert(pelneroVerOffset, g_v);
                    g_pelneroProfileFileName = mfgStr.Remove(versionStrStart, pelneroVerOffset).Insert(pelneroFileNameOffset, g_xcfg);
                    g_profileType = g_pelneroVerStr.Remove(versionStrStart, pelneroTypeOffset).Remove(3, pelneroTypeEndClean);
                    // A second, seven-character comparison sets g_manType. A DW prefix without
                    // this designation leaves g_manType at 0, so CheckForProfiles finds no files
                    // for it.
                    fwDesignation = sb.ToString(versionStrStart, 7);

                    if (string.Equals(fwDesignation, g_DW01812))
                    {
                        g_manType = dawarOrig;
                    }
                }
                else if (string.Equals(fwDesignation, g_fw))
                {
                    // FW prefixes are 13 characters long, so the profile part starts at index 13;
                    // the "v" and ".xcfg" indexes stay the same because they count from that part.
                    if (mfgStr.Length < pelneroNewVerOffset + pelneroFileNameOffset)
                        return missingVersion;
                    g_dawarVerStr = mfgStr.Remove(pelneroNewVerOffset);
                    g_pelneroVerStr = mfgStr.Remove(versionStrStart, pelneroNewVerOffset).Insert(pelneroVerOffset, g_v);
                    g_pelneroProfileFileName = mfgStr.Remove(versionStrStart, pelneroNewVerOffset).Insert(pelneroFileNameOffset, g_xcfg);
                    g_profileType = g_pelneroVerStr.Remove(versionStrStart, pelneroTypeOffset).Remove(3, pelneroTypeEndClean);
                    fwDesignation = sb.ToString(versionStrStart, 7);

                    // Two FW designations map to the two families; any other designation leaves
                    // g_manType unchanged, as in the DW branch.
                    if (string.Equals(fwDesignation, g_FW00532))
                    {
                        g_manType = dawarManA;
                    }
                    else if (string.Equals(fwDesignation, g_FW00844))
                    {
                        g_manType = dawarManB;
                    }
                }
                else if (string.Equals(fwDesignation, g_us))
                {
                    // US replies carry a 22-character designation that must match g_USMICRO
                    // exactly, or the method returns badManType. The profile part follows at index
                    // 22.
                    if (mfgStr.Length < pelneroUSMICROVerOffset + pelneroFileNameOffset)
                        return missingVersion;
                    g_dawarVerStr = mfgStr.Remove(pelneroUSMICROVerOffset);
                    g_pelneroVerStr = mfgStr.Remove(versionStrStart, pelneroUSMICROVerOffset).Insert(pelneroVerOffset, g_v);
                    g_pelneroProfileFileName = mfgStr.Remove(versionStrStart, pelneroUSMICROVerOffset).Insert(pelneroFileNameOffset, g_xcfg);
                    g_profileType = g_pelneroVerStr.Remove(versionStrStart, pelneroTypeOffset).Remove(3, pelneroTypeEndClean);
                    fwDesignation = sb.ToString(versionStrStart, pelneroUSMICROVerOffset);

                    if (string.Equals(fwDesignation, g_USMICRO))
                    {
                        g_manType = usmpOrig;
                    }
                    else
                    {
                        // bad man type
                        return badManType;
                    }
                }
                else
                {
                    // Unknown man type
                    return badManType;
                }
            }
            else
            {
                // Any nonzero exit code or timeout from the read lands here.
                return processFail;
            }

            // Reached only from the three prefix branches, after their strings are set.
            return processSuccess;

        }

        /// <summary>
        /// Runs the updater with the register-write argument g_targetDigiEnable and waits without
        /// progress. It returns the exit code, or processFail on a timeout, and shows
        /// g_enableFailed on any nonzero result. If Start throws, the error goes to the console and
        /// processFail is returned.
        /// </summary>
        private async Task<int> EnableTouch()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetDigiEnable;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            try
            {
                p.Start();

                // Without progress, the bar is reset to 0 when the wait ends.
                int retVal = await waitForHasExited(p, false);

                if (retVal != processSuccess)
                {
                    MessageBox.Show(g_enableFailed, g_msgCaption, MessageBoxButton.OK);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred enabling touch: {0},{1}", ex.Message, ex.StackTrace);
            }

            return processFail;
        }

        /// <summary>
        /// Same steps as EnableTouch, using g_targetDigiDisable and the g_disableFailed message.
        /// </summary>
        private async Task<int> DisableTouch()
        {
            using Process p = new Process();
            p.StartInfo.WorkingDirectory = g_targetDir;
            p.StartInfo.FileName = g_targetExe;
            p.StartInfo.Arguments = g_targetDigiDisable;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            try
            {
                p.Start();

                int retVal = await waitForHasExited(p, false);

                if(retVal != processSuccess)
                {
                    MessageBox.Show(g_disableFailed, g_msgCaption, MessageBoxButton.OK);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred disabling touch: {0},{1}", ex.Message, ex.StackTrace);
            }

            return 1;
        }

        /// <summary>
        /// Runs three updater stages on one Process object: the profile write the caller set up,
        /// then -reset, then -calib. Each stage starts only after the previous one exits with code
        /// 0 within the time limit. Only the write moves the progress bar, and it must last longer
        /// than about 50 polls. An exception from any stage goes to the console and ends the
        /// sequence.
        /// </summary>
        private async Task UpdateProfile(Process touchProc)
        {
            try
            {
                touchProc.Start();

                // With progress on, a write that ends within 50 polls also counts as failed.
                int retVal = await waitForHasExited(touchProc, true);

                // A failed, timed-out or too quick write stops the sequence before reset.
                if (retVal != processSuccess)
                {
                    return;
                }

                // this next part of process shows no progress on the progress bar

                touchProc.StartInfo.WorkingDirectory = g_targetDir;
                // Only Arguments changes from the write stage. The other properties are set again
                // to the same values before the same Process object is started a second time.
                touchProc.StartInfo.FileName = g_targetExe;
                touchProc.StartInfo.Arguments = g_targetReset;
                touchProc.StartInfo.CreateNoWindow = true;
                touchProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                touchProc.Start();

                retVal = await waitForHasExited(touchProc, false);
               
                if (retVal != processSuccess)
                {
                    return;
                }

                touchProc.StartInfo.WorkingDirectory = g_targetDir;
                touchProc.StartInfo.FileName = g_targetExe;
                touchProc.StartInfo.Arguments = g_targetCalib;
                touchProc.StartInfo.CreateNoWindow = true;
                touchProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                touchProc.Start();
                
                // The calibrate stage is the last one. waitForHasExited has already shown any
                // timeout message, and the method returns after this wait either way.
                retVal = await waitForHasExited(touchProc, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred updating touch profile: {0},{1}", ex.Message, ex.StackTrace);
            }

        }

        /// <summary>
        /// Polls touchProc on a thread-pool thread and returns its exit code. It returns
        /// processFail on a timeout, or, when withProgress is set, on an exit within 50 polls. UI
        /// changes go through the dispatcher because the polling runs off the UI thread.
        /// </summary>
        private Task<int> waitForHasExited(Process touchProc, bool withProgress)
        {
            return Task.Run(() =>
            {
                int iter;

                // iter counts the polls, so it ends as the index of the poll that saw the exit, or
                // as 100 on a timeout.
                for (iter = 0; iter < waitHasExitTimeout; iter++)
                {
                    if (!touchProc.HasExited)
                    {
                        if (withProgress)
                        {
                            // BeginInvoke queues the increment without waiting, so polling keeps
                            // its pace.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBar.Value += 1;
                            }));
                        }
                        
                        // Sleeping on the pool thread keeps the UI thread free to run the queued
                        // progress updates.
                        Thread.Sleep(hasExitTimer);

                        continue;
                    }

                    // The poll that sees the exit also adds 1, so an exit found at poll 60 adds 61
                    // in all before the bar is set to 100.
                    if (withProgress)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ProgressBar.Value += 1;
                        }));
                    }

                    break;
                }

                // Example: a process still running after 100 polls, about 19 seconds, gets the
                // timeout message and processFail; it is not stopped here.
                if (iter >= waitHasExitTimeout)
                {
                    MessageBox.Show(g_profileUpdateTimeOutFail, g_msgCaption, MessageBoxButton.OK);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ProgressBar.Value = 0;
                    }));

                    return processFail;
                }

                if (withProgress)
                {
                    // Example: an exit seen at poll 60, about 11.4 seconds, passes and fills the
                    // bar. An exit at poll 10, about 1.9 seconds, gets the too-quick message and
                    // processFail even if its exit code was 0.
                    if (iter > 50)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ProgressBar.Value = 100;
                        }));
                    }
                    else
                    {
                       MessageBox.Show(g_profileUpdateToQuickFail, g_msgCaption, MessageBoxButton.OK);
                       Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ProgressBar.Value = 0;
                        }));

                        return processFail;
                    }
                }
                else
                {
                    // Stages without progress end with the bar cleared, so after a full update the
                    // reset and calibrate stages leave it at 0.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ProgressBar.Value = 0;
                    }));
                }

                // The updater's exit code; 0 equals processSuccess for the callers.
                return touchProc.ExitCode;

              });
        }
    }
}
