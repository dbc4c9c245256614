using System;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Where a reading or a request belongs inside a device: the enum values of its path, packed
    /// into one number by a BaseDevicePathTokenParser.
    /// </summary>
    [Serializable]
    public struct DevicePathToken
    {
        public DevicePathToken(long pathCode)
            : this()
        {
            this.PathCode = pathCode;
        }

        public long PathCode { get; set; }
    }
}
