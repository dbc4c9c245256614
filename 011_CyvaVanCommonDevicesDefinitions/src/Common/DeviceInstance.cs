/*
 * Identifies a physical device by value, so it can key dictionaries and settings: its kind, serial
 * and index are compared together. The kind compares case-insensitively through
 * DeviceDistinguishInfo, while the serial compares case-sensitively and counts null as empty. The
 * operators and the hash follow Equals.
 */
using System;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// Identifies one physical device: its kind, its serial number and, where several devices of a
    /// kind share a serial, its position. Equal values mean the same device.
    /// </summary>
    [Serializable]
    public struct DeviceInstance : IEquatable<DeviceInstance>
    {
        /// <summary>
        /// Leaves Index at 0, the value the constructors without an index give.
        /// </summary>
        public DeviceInstance(DeviceDistinguishInfo deviceTypeInfo, string serialNumber)
            : this(deviceTypeInfo, serialNumber, 0)
        {
        }

        public DeviceInstance(DeviceDistinguishInfo deviceTypeInfo, string serialNumber, int index)
            : this()
        {
            this.DeviceTypeInfo = deviceTypeInfo;
            this.SerialNumber = serialNumber;
            this.Index = index;
        }

        public DeviceInstance(string pid, string vid, string serialNumber)
            : this(new DeviceDistinguishInfo(pid, vid), serialNumber)
        {
        }

        public DeviceInstance(string pid, string vid, string serialNumber, int index)
            : this(new DeviceDistinguishInfo(pid, vid), serialNumber, index)
        {
        }

        public DeviceDistinguishInfo DeviceTypeInfo { get; set; }

        public string SerialNumber { get; set; }

        public int Index { get; set; }

        public bool Equals(DeviceInstance other)
        {
            // The static object.Equals lets two null kinds match and otherwise calls
            // DeviceDistinguishInfo.Equals. A null serial equals an empty one, so (kind, null, 0)
            // and (kind, "", 0) are the same device, but serials "ab" and "AB" are not.
            return Equals(this.DeviceTypeInfo, other.DeviceTypeInfo)
                && string.Equals(this.SerialNumber ?? string.Empty, other.SerialNumber ?? string.Empty)
                && this.Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return obj is DeviceInstance other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            // Maps a null serial to empty, as Equals does, so devices that compare equal hash
            // alike.
            return (this.DeviceTypeInfo?.GetHashCode() ?? 0) ^ (this.SerialNumber ?? string.Empty).GetHashCode() ^ this.Index;
        }

        public static bool operator ==(DeviceInstance a, DeviceInstance b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(DeviceInstance a, DeviceInstance b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return $"{this.DeviceTypeInfo}:{this.SerialNumber}:{this.Index}";
        }
    }
}
