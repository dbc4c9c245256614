/*
 * Stores the lighting of a Coolit cooler's LED. CoolitCommunicationDataHelper packs it as the
 * mode, the colour count, the colours and the rounded temperatures.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Colours and, for the temperature mode, the three temperatures they are reached at.
    /// </summary>
    [Serializable]
    public class CoolitLedSettings
    {
        public CoolitLedSettings()
        {
            // Both lists start empty rather than null, because the packing code reads Colors.Count
            // and Temperatures directly.
            this.Colors = new List<RgbColor>();
            this.Temperatures = new List<double>();
        }

        public CoolitLedSettings(SensorInstance sensor) : this()
        {
            this.Sensor = sensor;
        }

        public SensorInstance Sensor { get; set; }

        public CoolitLedMode Mode { get; set; }

        public List<RgbColor> Colors { get; set; }

        public List<double> Temperatures { get; set; }

        public static CoolitLedSettings CreateDefault(SensorInstance sensor)
        {
            // The default uses the static colour mode with four colours and temperatures of 30, 40
            // and 50. Packed, it gives a count byte of 4, then the colours, then three temperature
            // bytes.
            return new CoolitLedSettings(sensor)
            {
                Mode = CoolitLedMode.StaticColor,
                Colors = new List<RgbColor> { new RgbColor(0x0000FF00), new RgbColor(0x00FFFF00), new RgbColor(0x00FF0000), new RgbColor(0x000000FF) },
                Temperatures = new List<double> { 30, 40, 50 }
            };
        }
    }
}
