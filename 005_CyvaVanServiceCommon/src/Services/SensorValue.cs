/*
 * Pairs a sensor instance with one numeric reading in a mutable value type.
 */
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Service.Common.Services
{
    /// <summary>
    /// Sensor value tuple
    /// </summary>
    public struct SensorValue
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct, which older C# versions require before
        /// assigning auto-properties here.
        /// </summary>
        public SensorValue(SensorInstance instance, double value)
            : this()
        {
            this.Value = value;
            this.Sensor = instance;
        }

        public double Value
        {
            get; set;
        }

        public SensorInstance Sensor
        {
            get; set;
        }
    }
}
