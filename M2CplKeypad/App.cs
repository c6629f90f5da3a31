using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace M2CplKeypad
{
    public class App : Application
    {
        #region Single Instance Handling

        /// <summary>Event raised when the application has started.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnAppStartup(object sender, StartupEventArgs e)
        {
            mutex = new Mutex(true, UniqueMutexName, out var isNewInstance);
            eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, UniqueEventName);

            if (isNewInstance)
            {
                new Thread(() =>
                    {
                        while (eventWaitHandle.WaitOne())
                        {
                            Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                var mainWindow = (MainWindow)Current.MainWindow;
                                mainWindow.BringToForeground();
                            }));
                        }
                    })
                { IsBackground = true }.Start();

                var main = new MainWindow();

                main.Show();
            }
            else
            {
                eventWaitHandle.Set();
                Shutdown();
            }
        }

        /// <summary>InitializeComponent.</summary>
        #endregion Single Instance Handling

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.Startup += this.OnAppStartup;
        }

        /// <summary>App Entry Point.</summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            var app = new App();
            app.InitializeComponent();
            app.Run();
        }

        #region Single Instance Handling

        private const string UniqueEventName = "{A7A62B11-CE4C-4291-8429-E40CBBD916E3}";
        private const string UniqueMutexName = "{0E9938EA-A70E-4E29-90DE-52D5A937F78A}";

        /// <summary>mutex.</summary>
        private volatile Mutex mutex;
        /// <summary>eventWaitHandle.</summary>
        private EventWaitHandle eventWaitHandle;
        #endregion Single Instance Handling
    }
}
