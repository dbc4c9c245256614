/*
 * Serializable LED settings for one sensor, defaulting to Default mode at brightness 100, which
 * packs mode and brightness into two bytes.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;
using System;

namespace CyvaVan.Common.Shared.Settings {
    [Serializable]
    public class DramLedSettings {
        public DramLedSettings() {
            Mode = DramLedMode.Default;
            Brightness = 100;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the defaults apply here too.
        /// </summary>
        public DramLedSettings(SensorInstance instance) : this() {
            Sensor = instance;
        }

        public SensorInstance Sensor { get; set; }

        public DramLedMode Mode { get; set; }

        public int Brightness { get; set; }

        public byte[] ToBytes() {
            // Order is mode then brightness; Sensor is left out.
            return new byte[] { (byte)Mode, (byte)Brightness };
        }
    }
}
