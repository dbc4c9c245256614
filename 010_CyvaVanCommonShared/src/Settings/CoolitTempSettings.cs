/*
 * Stores which CoolitTemperatureType one cooler input reads, and CreateDefault picks Temperature.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Whether a cooler's input shows a temperature or a current.
    /// </summary>
    [Serializable]
    public class CoolitTempSettings
    {
        /// <summary>
        /// This constructor leaves Sensor null and Type at the enum's zero value, whereas
        /// CreateDefault sets Temperature explicitly.
        /// </summary>
        public CoolitTempSettings() { }

        public CoolitTempSettings(SensorInstance sensor)
        {
            this.Sensor = sensor;
        }

        public SensorInstance Sensor { get; set; }

        public CoolitTemperatureType Type { get; set; }

        public static CoolitTempSettings CreateDefault(SensorInstance sensor)
        {
            return new CoolitTempSettings(sensor) { Type = CoolitTemperatureType.Temperature };
        }
    }
}
