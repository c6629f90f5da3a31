/*
 * Turns a touchscreen on or off by running an external command-line tool, chosen by the first
 * command-line argument: toggle, enable or disable. OnLoad drives the whole run: it matches the
 * argument, finds the tool with CheckForExe, reads the current register bytes with GetT43, and
 * picks EnableTouch or DisableTouch from bit 0 of the first byte. Every tool run shares
 * g_targetExe and the polling in waitForHasExited, so CheckForExe must succeed before any of them.
 * An enable closes the window at once, while a successful disable leaves a tray icon whose menu
 * item enables touch and closes.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using MenuItem = System.Windows.Forms.MenuItem;
using System.Reflection;

namespace M2AppTouchEnDis
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created only after a successful disable; OnClose disposes it and sets it to null, so a
        /// second call does nothing.
        /// </summary>
        private NotifyIcon _notifyIcon;
        public ContextMenu _contextMenu1;

        private string g_targetDir = @"C:\Program Files\Sample Vendor\Profiles";
        private string g_baseTargetExe = @"MxtUpdater.exe";
        /// <summary>
        /// Full path of the tool, set by CheckForExe; it stays null when no matching file exists,
        /// and every Process start reads it.
        /// </summary>
        private string g_targetExe;

        private string g_targetDigiEnable = @"-regw=T43[0] 0xc9 0x00 0x00 0x00 0x00 0x00 0x64 0x00 0x00 0x00 0x00 0x00 0x00 0x00 0x00";
        private string g_targetDigiDisable = @"-regw=T43[0] 0xc8 0x00 0x00 0x00 0x00 0x00 0x64 0x00 0x00 0x00 0x00 0x00 0x00 0x00 0x00";

        /// <summary>
        /// Tool output left after GetT43 strips the fixed prefix and every "ROK"; OnLoad parses it
        /// as space-separated hex bytes.
        /// </summary>
        private string g_sT43Data;
     
        private const int versionStrStart = 0x0;
        /// <summary>
        /// 0x101 is 257, so GetT43 rejects output shorter than 257 characters and drops exactly the
        /// first 257 of longer output.
        /// </summary>
        private const int versionBeginOffset = 0x101; // index position where version string starts
        private const int versionEndOffset = 0x72; // index position from the end if the length were 0. Length is specified below. 
        private const int versionEndLength = 0x3; // length of the sub-string to remove from the end of string. 

        private const int enableBit = 0x01; // only want to toggle enable bit (0 index)

        private string g_inputStrToggle = @"toggle";
        private string g_inputStrEnable = @"enable";
        private string g_inputStrDisable = @"disable";

        private int g_argAction;
        private const int g_toggle = 1;
        private const int g_enable = 2;
        private const int g_disable = 3;

        private const int processSuccess = 0x0;
        private const int processFail = 0xAEEA;

        /// <summary>
        /// Ten HasExited checks with a 190 ms sleep after each give a tool run about 1.9 seconds
        /// before it counts as failed.
        /// </summary>
        private const int waitHasExitTimeout = 10;
        private const int hasExitTimer = 190;

        private string g_targetT43Args = @"-regr=T43[0x00] 0xf";

        public MainWindow()
        {
            InitializeComponent();
            
            Loaded += OnLoad;
        }

        private async void OnLoad(object sender, RoutedEventArgs e)
        {
            string[] cmdsLine = Environment.GetCommandLineArgs();
            // Element 0 is the program path, so the action word is element 1; with no argument the
            // window closes without running the tool.
            if (cmdsLine.Length < 2 || String.IsNullOrEmpty(cmdsLine[1]))
            {
                Close();
                return;
            }

            // String.Equals is ordinal and case-sensitive here, so "Toggle" or "ENABLE" reaches
            // the closing else branch.
            if (String.Equals(cmdsLine[1], g_inputStrToggle))
            {
                g_argAction = g_toggle; // toggle the touchscreen
            }
            else if(String.Equals(cmdsLine[1], g_inputStrEnable))
            {
                g_argAction = g_enable; // enable the touchscreen
            }
            else if (String.Equals(cmdsLine[1], g_inputStrDisable))
            {
                g_argAction = g_disable; // disable the touchscreen 
            }
            else
            {
                Close();
                return;
            }

            if(!CheckForExe())
            {
                Close();
                return;
            }

            var ret = await GetT43();
            if(ret != processSuccess)
            {
                Close();
                return;
            }
            
            // Splitting on single spaces yields empty items where spaces repeat; the loop skips
            // them.
            var splitString = g_sT43Data.Trim().Split(' ');

            var sBuilder = new System.Text.StringBuilder();

            foreach (var item in splitString)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // Each item is read as hex, so "41" becomes 0x41 and is appended as 'A'; a
                    // zero byte is appended as the character '0', which is 0x30.
                    byte convertedValue = Byte.Parse(item, System.Globalization.NumberStyles.HexNumber);
                    if(convertedValue != 0x0)
                        sBuilder.Append((char)convertedValue);
                    else
                        sBuilder.Append('0');
                }
            }

            // Only the first parsed byte decides the action; a zero first byte arrives here as
            // 0x30 from the substitution above, so bit 0 reads as clear and a toggle enables.
            byte origValue = (byte)sBuilder[0];

            // this means that they want to enable touch, but it is currently disabled. 
            if (g_argAction == g_toggle && !IsBitSet(origValue, 0))
            {
                await EnableTouch();
                Close();
                return;
            }
            else if (g_argAction == g_toggle && IsBitSet(origValue, 0))
            {
                // A toggle with bit 0 set disables, and its result goes to the check below before
                // any tray icon is shown.
                ret = await DisableTouch();
            }
            else if (g_argAction == g_disable) // make touch enabled false
            {
                ret = await DisableTouch();
            }
            else // g_argAction is g_enable
            {
                await EnableTouch();
                Close();
                return;
            }

            // A disable that failed or timed out leaves no tray icon claiming touch is off.
            if (ret != processSuccess)
            {
                Close();
                return;
            }

            // From here the window lives on only as a tray icon whose single menu item runs
            // EnableTouchscreenMenuItemClicked.
            _notifyIcon = new NotifyIcon();

            _notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);

            _contextMenu1 = new ContextMenu();
            _contextMenu1.MenuItems.Add(Properties.Resources.StringEnableTouchscreen,
                                        new EventHandler(EnableTouchscreenMenuItemClicked));
            _notifyIcon.ContextMenu = _contextMenu1;
            _notifyIcon.Text = Properties.Resources.StringTouchscreenHasBeenDisabled;
            _notifyIcon.Visible = true;
            _notifyIcon.ShowBalloonTip(1000, null, Properties.Resources.StringTouchscreenHasBeenDisabled, ToolTipIcon.Info);
            // Minimizing, hiding and dropping the taskbar entry leaves the tray icon as the only
            // visible part of the app.
            WindowState = System.Windows.WindowState.Minimized;
            this.Visibility = System.Windows.Visibility.Hidden;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Being async void, it hands control back to its caller at the first await; Close runs
        /// only after EnableTouch completes, whatever that returns.
        /// </summary>
        private async void EnableTouchscreenMenuItemClicked(object sender, EventArgs e)
        {
            await EnableTouch();
            Close();
        }

        public void EnableTouchAndExit()
        {
            // The handler never reads its sender or arguments, so nulls are fine; this returns
            // before touch is actually enabled.
            EnableTouchscreenMenuItemClicked(null, null);
        }

        public void OnClose(object sender, System.EventArgs e)
        {
            if (_notifyIcon != null) 
            {
                _notifyIcon.Dispose();
                _notifyIcon = null;
            }
        }

        /// <summary>
        /// For example IsBitSet(0x31, 0) computes 0x31 &amp; 0x01 = 1 and returns true, while
        /// IsBitSet(0x30, 0) returns false.
        /// </summary>
        public static bool IsBitSet(int value, int pos)
        {
            return (value & (1 << pos)) != 0;
        }

        private bool CheckForExe()
        {
            // Returns false when the folder is missing or no file in it matches g_baseTargetExe,
            // which GetFiles uses as a search pattern.
            DirectoryInfo directory = new DirectoryInfo(g_targetDir);

            if (!directory.Exists)
                return false;

            // The full path is kept, since a start without the shell doesn't look in the
            // working directory. If several files match, the last one wins.
            foreach (var file in directory.GetFiles(g_baseTargetExe))
            {
                g_targetExe = file.FullName;
            }

            if (g_targetExe == null)
                return false;

            return true;
        }

        private async Task<int> EnableTouch()
        {
            // The Process is disposed when the method returns, whether the tool exited or the wait
            // ran out.
            using var touchProc = new Process();

            touchProc.StartInfo.WorkingDirectory = g_targetDir;
            touchProc.StartInfo.FileName = g_targetExe;
            touchProc.StartInfo.Arguments = g_targetDigiEnable;
            touchProc.StartInfo.CreateNoWindow = true;
            touchProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            // A failure to start the tool is caught here and turned into a nonzero result.
            try
            {
                touchProc.Start();
                // The result is the tool's exit code, or processFail when no exit was seen within
                // the polling limit.
                return await waitForHasExited(touchProc);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred enabling touch: {0},{1}",
                                   ex.Message, ex.StackTrace);
                return processFail;
            }
        }

        private async Task<int> DisableTouch()
        {
            using var touchProc = new Process();
            
            touchProc.StartInfo.WorkingDirectory = g_targetDir;
            touchProc.StartInfo.FileName = g_targetExe;
            touchProc.StartInfo.Arguments = g_targetDigiDisable;
            touchProc.StartInfo.CreateNoWindow = true;
            touchProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            try
            {
                touchProc.Start();
                return await waitForHasExited(touchProc);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception Occurred disabling touch: {0},{1}",
                                   ex.Message, ex.StackTrace);
                // OnLoad treats any nonzero value as failure, so this 1 leads to the same close as
                // processFail.
                return 1;
            }
        }

        /// <summary>
        /// Returns processSuccess only when the tool exits with code 0 within the polling limit and
        /// printed at least 257 characters; only then is g_sT43Data set.
        /// </summary>
        private async Task<int> GetT43()
        {
            using var touchProc = new Process();

            touchProc.StartInfo.WorkingDirectory = g_targetDir;
            touchProc.StartInfo.FileName = g_targetExe;
            touchProc.StartInfo.Arguments = g_targetT43Args;
            touchProc.StartInfo.CreateNoWindow = true;
            touchProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            touchProc.StartInfo.UseShellExecute = false;
            touchProc.StartInfo.RedirectStandardOutput = true;

            touchProc.Start();

            // Read all output while waiting for exit, so the tool never blocks on a full output
            // pipe and the wait's time limit still applies. This needs UseShellExecute false and
            // RedirectStandardOutput true, set above.
            var read = touchProc.StandardOutput.ReadToEndAsync();
            var ret = await waitForHasExited(touchProc);

            if( ret == processSuccess)
            {
                var str = await read;

                if (string.IsNullOrEmpty(str) || str.Length < versionBeginOffset)
                {
                    return processFail;
                }

                // With 300 characters of output, Remove(0, 257) keeps the last 43, and every "ROK"
                // among them is removed before storing.
                var strTrimStart = str.Remove(versionStrStart, versionBeginOffset);
                g_sT43Data = strTrimStart.Replace("ROK", "");
            }
            else
            {
                return processFail;
            }

            return processSuccess;
        }

        /// <summary>
        /// Polling runs on a thread-pool thread with Thread.Sleep, so the UI thread stays free
        /// while OnLoad awaits the result.
        /// </summary>
        private Task<int> waitForHasExited(Process touchProc)
        {
            return Task.Run(() =>
            {
                var count = 0;
                while (count < waitHasExitTimeout) 
                {
                    if (touchProc.HasExited)
                    {
                        break;
                    }
                    count++;
                    Thread.Sleep(hasExitTimer);
                }
                // count reaches the limit only when the loop ended without seeing HasExited, so
                // ExitCode is read only from a process that has exited.
                if (count == waitHasExitTimeout)
                {
                    return processFail;
                }

                return touchProc.ExitCode;
            });
        }
    }
}
