/*
 * These tests check that DeviceInfoViewModel reads each detail from
 * HKEY_LOCAL_MACHINE\SOFTWARE\DorneBex at the moment it is read. Each test writes the values it
 * needs into that key itself. xUnit creates a new instance for each test and disposes it
 * afterwards, so Dispose removes those values after every test.
 */
using System;
using Microsoft.Win32;
using ViewModels;
using Xunit;

namespace Tests
{
    public class DeviceInfoViewModelTests : IDisposable
    {
        private const string DeviceKeyName = @"SOFTWARE\DorneBex";

        private static readonly string[] StringDetails =
        {
            "BiosFamily", "BiosVersion", "PmicVersion", "BoardRev", "CellType", "UbloxType", "UlpmcVersion",
            "SerialNumber", "ModelNumber", "OriginalOsVersion", "PatchOsVersion", "ExpansionId", "RfidRegion"
        };

        private static RegistryKey OpenDeviceKey()
        {
            // The same view choice as M2DeviceInfo.ReadValue, so a 32-bit test process on a 64-bit
            // OS writes to the native hive and not to the redirected one.
            RegistryView view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            {
                // CreateSubKey opens the key for writing and creates it if it is absent; every
                // caller disposes the returned key itself.
                return baseKey.CreateSubKey(DeviceKeyName);
            }
        }

        /// <summary>
        /// Removes the values the tests wrote, and the key too when nothing else is left in it.
        /// </summary>
        public void Dispose()
        {
            using (RegistryKey key = OpenDeviceKey())
            {
                foreach (string name in StringDetails)
                {
                    // Passing false means a value a test never wrote does not throw; the
                    // absent-detail test writes only ModelNumber.
                    key.DeleteValue(name, false);
                }
                key.DeleteValue("ExpansionIdByte", false);

                // Values or subkeys the tests did not write stay untouched, and so does the key
                // that holds them.
                if (key.ValueCount > 0 || key.SubKeyCount > 0)
                {
                    return;
                }
            }
            Registry.LocalMachine.DeleteSubKey(DeviceKeyName, false);
        }

        [Fact]
        public void EachDetailIsReadFromTheDeviceKeyWhenItIsRead()
        {
            // Created before the values exist: a member reads the registry when it is read.
            var viewModel = new DeviceInfoViewModel();

            using (RegistryKey key = OpenDeviceKey())
            {
                foreach (string name in StringDetails)
                {
                    key.SetValue(name, name + " value");
                }
                // This is written as a DWORD 0x2A, that is 42, which the assert below expects back
                // as the uint 42.
                key.SetValue("ExpansionIdByte", 0x2A, RegistryValueKind.DWord);
            }

            foreach (string name in StringDetails)
            {
                // Each name is looked up by reflection, so all thirteen string details are checked
                // against their own "<name> value".
                Assert.Equal(name + " value", typeof(DeviceInfoViewModel).GetProperty(name).GetValue(viewModel));
            }
            Assert.Equal(0x2Au, viewModel.ExpansionIdByte);
        }

        [Fact]
        public void AnAbsentDetailReadsAsNullAndTheDwordAsZero()
        {
            var viewModel = new DeviceInfoViewModel();
            // No key at all yet.
            Assert.Null(viewModel.SerialNumber);
            Assert.Equal(0u, viewModel.ExpansionIdByte);

            using (RegistryKey key = OpenDeviceKey())
            {
                key.SetValue("ModelNumber", "M2");
            }

            // The key is there, these values are not.
            Assert.Equal("M2", viewModel.ModelNumber);
            Assert.Null(viewModel.SerialNumber);
            // Even once the key exists, a missing DWORD still reads as 0.
            Assert.Equal(0u, viewModel.ExpansionIdByte);
        }
    }
}
