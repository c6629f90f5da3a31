using System.Collections.Generic;
using M2CplKeypad;
using Xunit;

namespace Tests
{
    public class KeypadViewModelTests
    {
        /// <summary>
        /// Opens a view model as the window does, applies the level and closes it as OK does.
        /// </summary>
        private static void ApplyLevel(int level)
        {
            var viewModel = new KeypadViewModel();
            Assert.True(viewModel.Initialize());
            viewModel.KeypadBacklightLevel = level;
            viewModel.ApplyCommand_Execute();
            viewModel.Deinitialize();
        }

        private static int ReadLevel()
        {
            var viewModel = new KeypadViewModel();
            Assert.True(viewModel.Initialize());
            int level = viewModel.KeypadBacklightLevel;
            viewModel.Deinitialize();
            return level;
        }

        [Fact]
        public void TheLevelAppliedIsTheLevelTheNextViewModelReads()
        {
            ApplyLevel(3);
            Assert.Equal(3, ReadLevel());
            ApplyLevel(7);
            Assert.Equal(7, ReadLevel());
        }

        [Fact]
        public void ALevelThatIsNotAppliedDoesNotReachTheDriver()
        {
            ApplyLevel(4);

            // Cancel: the level is chosen, then the window closes without OK.
            var viewModel = new KeypadViewModel();
            Assert.True(viewModel.Initialize());
            viewModel.KeypadBacklightLevel = 9;
            viewModel.Deinitialize();

            Assert.Equal(4, ReadLevel());
        }

        [Fact]
        public void ChangingTheLevelTellsTheSliderBinding()
        {
            var viewModel = new KeypadViewModel();
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.KeypadBacklightLevel = 5;

            Assert.Equal(new[] { "KeypadBacklightLevel" }, changed);
        }

        [Fact]
        public void DeinitializeWithoutAnOpenDriverDoesNothing()
        {
            // The window's Closing runs Deinitialize on every exit, also when Initialize failed.
            new KeypadViewModel().Deinitialize();
        }
    }
}
