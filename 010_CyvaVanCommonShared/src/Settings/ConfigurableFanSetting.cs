/*
 * Holds the user's mode for one fan or pump and the values that mode uses. Percentage is used for
 * a fixed duty, Speed for a fixed rpm and CustomModeSettings for a custom curve.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class ConfigurableFanSetting
    {
        public ConfigurableFanSetting()
        {
            // A fixed mode runs at full duty until Percentage is changed, while Speed starts at 0
            // and CustomModeSettings starts as null.
            this.Percentage = 100;
        }

        /// <summary>
        /// The mode starts as the one the profile implies for this kind of fan.
        /// </summary>
        public ConfigurableFanSetting(SensorInstance sensor, ProfileSettings profile, FanPumpType fanPumpType)
            : this()
        {
            this.Sensor = sensor;
            this.FanMode = ConfigurableFanModeHelper.GetFanMode(fanPumpType, profile, ConfigurableFanMode.FanModeDefault);
        }

        public SensorInstance Sensor { get; set; }

        public ConfigurableFanMode FanMode { get; set; }

        public int Percentage { get; set; }

        public int Speed { get; set; }

        public CoolerCustomModeSettings CustomModeSettings { get; set; }
    }
}
