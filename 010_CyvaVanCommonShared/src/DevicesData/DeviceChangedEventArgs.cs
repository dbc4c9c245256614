/*
 * Carries a device and the kind of change that happened to it. Both can be given to the
 * constructor or set later through the setters.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.DevicesData
{
    [Serializable]
    public class DeviceChangedEventArgs : EventArgs
    {
        public DeviceChangedEventArgs() { }

        public DeviceChangedEventArgs(DeviceChangeType changeType, DeviceInstance device)
        {
            this.ChangeType = changeType;
            this.Device = device;
        }

        public DeviceChangeType ChangeType { get; set; }

        public DeviceInstance Device { get; set; }
    }
}
