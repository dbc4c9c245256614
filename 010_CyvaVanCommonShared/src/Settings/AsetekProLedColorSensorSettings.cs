/*
 * Holds one sensor's serializable LED color settings. The parameterless constructor sets only a
 * default sensor, Rainbow mode and Normal speed, and leaves the lists and colors unset. The sensor
 * constructor adds the fuller defaults: seven rainbow colors, red as the single color, and three
 * temperature-mode colors (green, yellow, red) next to three temperatures (25, 35, 45) in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class AsetekProLedColorSensorSettings
    {             
        public AsetekProLedColorSensorSettings()
        {
            this.Sensor = default(SensorInstance);
            this.Mode = AsetekProLedMode.Rainbow;
            this.SpeedMode = ValvoNiaProSpeedMode.Normal;
        }

        public AsetekProLedColorSensorSettings(SensorInstance sensor)
            : this()
        {           
            this.Sensor = sensor;
            // Seven matches the number of entries in RainbowColors.
            this.NumberOfColors = 7;
            // A copy, so that changing Colors on one instance leaves RainbowColors as it is.
            this.Colors = new List<RgbColor>(RainbowColors);
            this.SingleColor = new RgbColor(Color.Red.ToArgb()); 
            this.TempModeColors = new List<RgbColor>()
            {
                new RgbColor(0, 255, 0),
                new RgbColor(255, 255, 0),
                new RgbColor(255, 0, 0)
            };
            // This list has the same length as TempModeColors, three entries.
            this.TempModeTemperatures = new List<float>()
            {
                25,
                35,
                45
            };
        }

        public SensorInstance Sensor { get; set; }

        public ValvoNiaProSpeedMode SpeedMode { get; set; }

        public AsetekProLedMode Mode { get; set; }

        public byte NumberOfColors { get; set; }

        public List<RgbColor> Colors { get; set; }

        public RgbColor SingleColor { get; set; }

        public List<RgbColor> TempModeColors { get; set; }

        public List<float> TempModeTemperatures { get; set; }

        /// <summary>
        /// Returns the shared static list itself, so changing it changes what every later sensor
        /// constructor copies.
        /// </summary>
        public static List<RgbColor> RainbowColors
        {
            get { return rainbowColors; }
        }

        private static List<RgbColor> rainbowColors = new List<RgbColor>()
        {
            new RgbColor(Color.Red.ToArgb()),
            new RgbColor(Color.Orange.ToArgb()),
            new RgbColor(Color.Yellow.ToArgb()),
            new RgbColor(Color.Green.ToArgb()),
            new RgbColor(Color.SkyBlue.ToArgb()),
            new RgbColor(Color.Blue.ToArgb()),
            new RgbColor(Color.Violet.ToArgb())
        };
    }
}
