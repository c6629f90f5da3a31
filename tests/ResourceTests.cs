/*
 * Checks that named resource strings are present and non-empty in three built assemblies. Each
 * assembly is reached through an assembly-qualified type name. The test also checks that the WPF
 * resource stream of the Touchscreen Profiles assembly holds its logo images and its compiled main
 * window.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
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
            // Because throwOnError is true, a missing assembly or type makes the test fail with an
            // exception instead of going on with null.
            Type resources = Type.GetType(resourcesType, true);
            foreach (string name in names)
            {
                // NonPublic is included because generated resource classes may expose their
                // properties as internal; if no property is found, GetValue on null throws and the
                // test fails.
                PropertyInfo property = resources.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // The name is passed as the assertion message, so a failure says which string is
                // empty.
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

        [Fact]
        public void TheStringsTouchScreenProfilesReadsOnLoadArePresent()
        {
            // The assembly name contains a space, "Touchscreen Profiles", and differs from the
            // TouchScreenProfiles namespace.
            AssertStringsPresent("TouchScreenProfiles.Properties.Resources, Touchscreen Profiles",
                "StringTargetExeMissing", "StringProfileUpdateFailed", "StringProfileUpdateToQuickFail",
                "StringProfileUpdateTimeOutFail", "StringProfileFinStyUpdating", "StringProfileFingerUpdating",
                "StringProfileStylusUpdating", "StringProfileWetUpdating", "StringProfileWetBluntStylus",
                "StringProfileGloveUpdating", "StringProfileGloveBluntStylus", "StringVersionGetFailed",
                "StringNoProfileVersion", "StringInvalidProfileType", "StringFailedToFindProfiles",
                "StringProfileVerMismatch", "StringProfileNoPreviousVer", "StringEnableFailed",
                "StringDisableFailed", "StringProgTimeout", "StringProgToShort", "StringMsgCaption",
                "StringBadManufacturerType");
        }

        [Fact]
        public void TouchScreenProfilesHoldsItsLogosAndItsWindow()
        {
            Assembly program = Assembly.Load("Touchscreen Profiles");
            // WPF builds compiled XAML and resources into "<assembly>.g.resources", with keys
            // stored as lower-case relative paths and XAML as .baml.
            using (var reader = new ResourceReader(program.GetManifestResourceStream("Touchscreen Profiles.g.resources")))
            {
                // The reader yields DictionaryEntry items, and only their keys are collected.
                string[] keys = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();

                // The /Assets/... addresses of MainWindow.xaml.cs, as WPF looks them up.
                Assert.Contains("assets/mesa-logo-white.png", keys);
                Assert.Contains("assets/fc-5000.png", keys);
                Assert.Contains("assets/shc5000.png", keys);
                Assert.Contains("mainwindow.baml", keys);
            }
        }
    }
}
