#pragma warning disable 1591

namespace M2AppTouchEnDis {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application {
        
        private const string UniqueEventName = "{D13AA589-3F05-47A2-989D-1C2E308F80D4}";
        private const string UniqueMutexName = "{AECEA39D-8A38-4EF9-B282-5BCFD792BFE7}";
        
        private System.Threading.EventWaitHandle eventWaitHandle;

        private volatile System.Threading.Mutex mutex;

        private void OnAppStartup(object sender, System.Windows.StartupEventArgs e)
        {
            bool createdNew;
            this.mutex = new System.Threading.Mutex(true, UniqueMutexName, out createdNew);
            this.eventWaitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset, UniqueEventName);
            if (createdNew)
            {

                var thread = new System.Threading.Thread(() => {
                    while (eventWaitHandle.WaitOne())
                        System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                            ((MainWindow)System.Windows.Application.Current.MainWindow).EnableTouchAndExit())
                        );
                });

                thread.IsBackground = true;

                thread.Start();

                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
            else
            {

                this.eventWaitHandle.Set();

                this.Shutdown();
            }

        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            this.Startup += new System.Windows.StartupEventHandler(this.OnAppStartup);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main() {
            M2AppTouchEnDis.App app = new M2AppTouchEnDis.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
