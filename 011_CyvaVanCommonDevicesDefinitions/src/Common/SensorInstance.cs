/*
 * Keys sensor settings by value: a sensor equals another only when the parent device, the device's
 * name for the sensor and the extra name all match. The two-argument constructor leaves the extra
 * name null, and the operators and hash follow Equals.
 */
using System;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// Identifies one sensor of a device by the name the device gives it and, for sensors the
    /// user adds (such as LED strip groups), by an extra name. Settings are looked up by value.
    /// </summary>
    [Serializable]
    public struct SensorInstance : IEquatable<SensorInstance>
    {
        /// <summary>
        /// A default parent device with both names null; it equals any sensor built from those same
        /// values.
        /// </summary>
        public static readonly SensorInstance Empty = default(SensorInstance);

        public SensorInstance(DeviceInstance parentDevice, string originalName)
            : this(parentDevice, originalName, null)
        {
        }

        public SensorInstance(DeviceInstance parentDevice, string originalName, string name)
            : this()
        {
            this.ParentDevice = parentDevice;
            this.OriginalName = originalName;
            this.Name = name;
        }

        public DeviceInstance ParentDevice { get; set; }

        public string OriginalName { get; set; }

        public string Name { get; set; }

        public bool Equals(SensorInstance other)
        {
            // Names compare ordinally and, unlike a device serial, null is not treated as empty:
            // (d, "Fan #1") equals (d, "Fan #1", null) but not (d, "Fan #1", "").
            return this.ParentDevice == other.ParentDevice
                && string.Equals(this.OriginalName, other.OriginalName)
                && string.Equals(this.Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            return obj is SensorInstance other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.ParentDevice.GetHashCode() ^ (this.OriginalName?.GetHashCode() ?? 0) ^ (this.Name?.GetHashCode() ?? 0);
        }

        public static bool operator ==(SensorInstance a, SensorInstance b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(SensorInstance a, SensorInstance b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return $"{this.ParentDevice}/{this.OriginalName}/{this.Name}";
        }
    }
}
