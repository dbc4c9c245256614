using System;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.Data
{
    /// <summary>
    /// Where the configure tab shows a sensor.
    /// </summary>
    [Serializable]
    public class SensorSettingsForConfigure
    {
        public UniqueIdentifier UniqueId { get; set; }

        public ConfigurationTabSensorPosition Position { get; set; }

        public static SensorSettingsForConfigure CreateDefault(UniqueIdentifier uid)
        {
            return new SensorSettingsForConfigure { UniqueId = uid, Position = new ConfigurationTabSensorPosition() };
        }
    }
}
