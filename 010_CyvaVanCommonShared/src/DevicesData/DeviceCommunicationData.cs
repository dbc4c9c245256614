using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// One reading or request: the device, the path inside it and the value as bytes.
    /// </summary>
    [Serializable]
    public struct DeviceCommunicationData
    {
        public DeviceCommunicationData(DeviceInstance deviceInfo, DevicePathToken devicePathToken, byte[] data)
            : this()
        {
            this.DeviceInfo = deviceInfo;
            this.DevicePathToken = devicePathToken;
            this.Data = data;
        }

        public DeviceInstance DeviceInfo { get; set; }

        public DevicePathToken DevicePathToken { get; set; }

        public byte[] Data { get; set; }
    }
}
