using System;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The strings and images the programs look up, as the built assemblies hold them.
    /// </summary>
    public class ResourceTests
    {
        private static void AssertStringsPresent(string resourcesType, params string[] names)
        {
            Type resources = Type.GetType(resourcesType, true);
            foreach (string name in names)
            {
                PropertyInfo property = resources.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), name);
            }
        }

        [Fact]
        public void TheTrayIconStringsOfM2AppTouchEnDisArePresent()
        {
            AssertStringsPresent("M2AppTouchEnDis.Properties.Resources, M2AppTouchEnDis",
                "StringEnableTouchscreen", "StringTouchscreenHasBeenDisabled");
        }

        [Fact]
        public void TheWindowStringsOfM2CplKeypadArePresent()
        {
            AssertStringsPresent("M2CplKeypad.Properties.Resources, M2CplKeypad",
                "StringTitle", "StringKeypadBright", "StringOk", "StringCancel", "StringErrorOpeningDriver");
        }
    }
}
