using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// What is attached to an LED channel, its brightness and the identifiers of its groups, in
    /// order.
    /// </summary>
    [Serializable]
    public class LedStripGeneralSettings
    {
        public LedStripGeneralSettings()
        {
            this.Brightness = 100;
            this.StripGroupIdentifiers = new List<string>();
        }

        public SensorInstance Sensor { get; set; }

        public LedStripMode LedStripMode { get; set; }

        public byte Brightness { get; set; }

        public List<string> StripGroupIdentifiers { get; set; }

        public static LedStripGeneralSettings CreateDefault(SensorInstance sensor, int index)
        {
            return new LedStripGeneralSettings { Sensor = sensor, LedStripMode = LedStripMode.Disconnected };
        }

        /// <summary>
        /// The case's first channel drives its own strip; the others start empty.
        /// </summary>
        public static LedStripGeneralSettings CreateCrystalDefault(SensorInstance sensor, int index)
        {
            return new LedStripGeneralSettings { Sensor = sensor, LedStripMode = index == 0 ? LedStripMode.RGBLedStrip : LedStripMode.Disconnected };
        }

        public static LedStripGeneralSettings CreateDramRgbProDefault(SensorInstance sensor, int index)
        {
            return new LedStripGeneralSettings { Sensor = sensor, LedStripMode = LedStripMode.DramRGBPro };
        }
    }
}
