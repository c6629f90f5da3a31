using ViewModels;

namespace M2CplKeypad
{
    /// <summary>
    /// View model of the keypad window: the keypad backlight level, read from and written to the
    /// keypad's backlight driver.
    /// </summary>
    public class KeypadViewModel : NotificationBase
    {
        private KeypadBacklightDriver driver;
        private int keypadBacklightLevel;

        /// <summary>
        /// The level the slider shows and sets; it reaches the driver only on ApplyCommand_Execute.
        /// </summary>
        public int KeypadBacklightLevel
        {
            get { return keypadBacklightLevel; }
            set
            {
                keypadBacklightLevel = value;
                OnPropertyChanged(nameof(KeypadBacklightLevel));
            }
        }

        /// <summary>
        /// Opens the driver and reads the current level. Returns false when the driver can't be
        /// opened.
        /// </summary>
        public bool Initialize()
        {
            var backlightDriver = new KeypadBacklightDriver();
            if (!backlightDriver.Open())
            {
                return false;
            }

            driver = backlightDriver;
            KeypadBacklightLevel = driver.ReadLevel();
            return true;
        }

        /// <summary>
        /// OK: writes the chosen level to the driver.
        /// </summary>
        public void ApplyCommand_Execute()
        {
            driver.WriteLevel(KeypadBacklightLevel);
        }

        /// <summary>
        /// Closes the driver, if it is open. Runs on every exit, also when Initialize failed.
        /// </summary>
        public void Deinitialize()
        {
            if (driver != null)
            {
                driver.Close();
                driver = null;
            }
        }
    }
}
