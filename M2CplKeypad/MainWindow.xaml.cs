using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace M2CplKeypad
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private KeypadViewModel keypadViewModel;

        /// <summary>
        /// Class constructor to create an instance of this class.
        /// </summary>
        public MainWindow()
        {
            // The view model must exist before InitializeComponent, since Initialized fires during
            // it and calls Initialize.
            keypadViewModel = new KeypadViewModel();
            InitializeComponent();
            this.DataContext = keypadViewModel;
        }

        /// <summary>
        /// Brings this WPF window to the foreground.
        /// </summary>
        public void BringToForeground()
        {
            // Show() is only needed when minimized or hidden; restoring state after Show makes the
            // window visible at normal size.
            if (this.WindowState == WindowState.Minimized || this.Visibility == Visibility.Hidden)
            {
                this.Show();
                this.WindowState = WindowState.Normal;
            }

            this.Activate();    //Activate this window
            // Setting Topmost then clearing it lifts the window above others once without keeping
            // it pinned on top.
            this.Topmost = true;    //Set Z-Order = TopMost
            this.Topmost = false;   //Release TopMost
            this.Focus();   //Focus on this window
        }

        /// <summary>
        /// Display error message in message box, after showing hidden parent window, then close this application.
        /// </summary>
        /// <param name="message">String message to display</param>
        public void ShowErrorMessageAndShutdown(string message)
        {
            // A 1x1 transparent, borderless, off-taskbar window gives the message box an owner, so
            // it shows even when this window was never shown or is hidden.
            Window parentWindow = new Window();
            parentWindow.AllowsTransparency = true;
            parentWindow.Background = Brushes.Transparent;
            parentWindow.WindowStyle = WindowStyle.None;
            parentWindow.Top = 0;
            parentWindow.Left = 0;
            parentWindow.Width = 1;
            parentWindow.Height = 1;
            parentWindow.ShowInTaskbar = false;
            parentWindow.Show();

            MessageBox.Show(parentWindow, message);

            // Shutdown runs after the modal box returns, so the user reads the message before the
            // process ends.
            Application.Current.Shutdown();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            if (!keypadViewModel.Initialize())
            {
                ShowErrorMessageAndShutdown(M2CplKeypad.Properties.Resources.StringErrorOpeningDriver);
                return;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every exit path, including Shutdown from OK, Cancel and the error case.
            keypadViewModel.Deinitialize();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            keypadViewModel.ApplyCommand_Execute();
            Application.Current.Shutdown();
        }
    }
}
