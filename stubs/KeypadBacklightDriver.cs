// Stand-in for the keypad's backlight driver, which belongs to the device and is not part of
// this project. It offers only the calls KeypadViewModel makes: open, read the level, write the
// level and close. Like the device, it keeps the level last written for the next open, here in a
// file in the temporary folder.
using System.IO;

namespace M2CplKeypad
{
    public class KeypadBacklightDriver
    {
        private static readonly string levelFile = Path.Combine(Path.GetTempPath(), "KeypadBacklightLevel");

        public bool Open()
        {
            return true;
        }

        /// <summary>
        /// The level last written, or 0 when none has been.
        /// </summary>
        public int ReadLevel()
        {
            return File.Exists(levelFile) ? int.Parse(File.ReadAllText(levelFile)) : 0;
        }

        public void WriteLevel(int level)
        {
            File.WriteAllText(levelFile, level.ToString());
        }

        public void Close()
        {
        }
    }
}
