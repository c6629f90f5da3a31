/*
 * Exposes device hardware and firmware details to a view as read-only properties, each forwarding
 * straight to one device-information object that the constructor builds.
 */
using M2DeviceInfo = DeviceInfo.M2DeviceInfo;

namespace ViewModels
{
    public class DeviceInfoViewModel : NotificationBase
    {
        /// <summary>
        /// Assigned only in the constructor, so every property reads from the same instance.
        /// </summary>
        private M2DeviceInfo deviceInfo;
        public DeviceInfoViewModel()
        {
            deviceInfo = new M2DeviceInfo();
        }

        /// <summary>
        /// Nothing is cached here: each get asks the underlying object again, and these getters
        /// raise no change notification themselves.
        /// </summary>
        public string BiosFamily { get { return deviceInfo.BiosFamily; } }
        public string BiosVersion { get { return deviceInfo.BiosVersion; } }
        public string PmicVersion { get { return deviceInfo.PmicVersion; } }
        public string BoardRev { get { return deviceInfo.BoardRev; } }
        public string CellType { get { return deviceInfo.CellType; } }
        public string UbloxType { get { return deviceInfo.UbloxType; } }
        public string UlpmcVersion { get { return deviceInfo.UlpmcVersion; } }
        public string SerialNumber { get { return deviceInfo.SerialNumber; } }
        public string ModelNumber { get { return deviceInfo.ModelNumber; } }
        public string OriginalOsVersion { get { return deviceInfo.OriginalOsVersion; } }
        public string PatchOsVersion { get { return deviceInfo.PatchOsVersion; } }
        /// <summary>
        /// The only property here typed as an unsigned integer rather than a string.
        /// </summary>
        public uint ExpansionIdByte { get { return deviceInfo.ExpansionIdByte; } }
        public string ExpansionId { get { return deviceInfo.ExpansionId; } }
        public string RfidRegion { get { return deviceInfo.RfidRegion; } }



    }
}
