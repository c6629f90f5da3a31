using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace DeviceInfo
{
    /// <summary>
    /// The device's own details, kept under HKEY_LOCAL_MACHINE\SOFTWARE\DorneBex, one value per
    /// member, named as the member. Nothing is cached: each member reads its value when it is read.
    /// </summary>
    public class M2DeviceInfo
    {
        private const string DeviceKeyName = @"SOFTWARE\DorneBex";

        public string BiosFamily { get { return ReadString(); } }
        public string BiosVersion { get { return ReadString(); } }
        public string PmicVersion { get { return ReadString(); } }
        public string BoardRev { get { return ReadString(); } }
        public string CellType { get { return ReadString(); } }
        public string UbloxType { get { return ReadString(); } }
        public string UlpmcVersion { get { return ReadString(); } }
        public string SerialNumber { get { return ReadString(); } }
        public string ModelNumber { get { return ReadString(); } }
        public string OriginalOsVersion { get { return ReadString(); } }
        public string PatchOsVersion { get { return ReadString(); } }
        /// <summary>
        /// A DWORD; 0 when the value is absent.
        /// </summary>
        public uint ExpansionIdByte
        {
            get
            {
                object value = ReadValue(nameof(ExpansionIdByte));
                return value == null ? 0 : (uint)(int)value;
            }
        }
        public string ExpansionId { get { return ReadString(); } }
        public string RfidRegion { get { return ReadString(); } }

        /// <summary>
        /// Null when the key or the value is absent.
        /// </summary>
        private static string ReadString([CallerMemberName] string name = null)
        {
            return ReadValue(name)?.ToString();
        }

        private static object ReadValue(string name)
        {
            // The 64-bit view on a 64-bit OS, so a 32-bit process still reads the native hive.
            RegistryView view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (RegistryKey deviceKey = baseKey.OpenSubKey(DeviceKeyName))
            {
                return deviceKey?.GetValue(name);
            }
        }
    }
}
