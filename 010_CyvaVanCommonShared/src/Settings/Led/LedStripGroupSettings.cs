/*
 * Pairs an LED strip group sensor with the settings of its group, which are looked up by sensor;
 * the sensor constructor leaves the group unlinked from any temperature sensor.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings.Led
{
    [Serializable]
    public class LedStripGroupSettings
    {
        public LedStripGroupSettings() { }

        public LedStripGroupSettings(SensorInstance sensor)
        {
            this.Sensor = sensor;
            this.StripGroup = new LedStripGroup { TempId = 0xFF };
        }

        public SensorInstance Sensor { get; set; }

        public LedStripGroup StripGroup { get; set; }
    }
}
