using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.Data
{
    /// <summary>
    /// Names a sensor in the client's own settings: its sensor instance and its place.
    /// </summary>
    [Serializable]
    public class UniqueIdentifier : IEquatable<UniqueIdentifier>
    {
        public SensorInstance Sensor { get; set; }

        public int Order { get; set; }

        public UniqueIdentifier Clone()
        {
            return new UniqueIdentifier { Sensor = this.Sensor, Order = this.Order };
        }

        public bool Equals(UniqueIdentifier other)
        {
            return other != null && this.Sensor == other.Sensor && this.Order == other.Order;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as UniqueIdentifier);
        }

        public override int GetHashCode()
        {
            return this.Sensor.GetHashCode() ^ this.Order;
        }

        public override string ToString()
        {
            return $"{this.Sensor}/{this.Order}";
        }

        public static bool operator ==(UniqueIdentifier a, UniqueIdentifier b)
        {
            return ReferenceEquals(a, b) || (a?.Equals(b) ?? false);
        }

        public static bool operator !=(UniqueIdentifier a, UniqueIdentifier b)
        {
            return !(a == b);
        }
    }

    public static class UniqueIdentifierExt
    {
        public static UniqueIdentifier GetUniqueIdentifier(this ISensorViewModel sensor)
        {
            return new UniqueIdentifier { Sensor = sensor.InstanceKey, Order = sensor.Order };
        }
    }
}
