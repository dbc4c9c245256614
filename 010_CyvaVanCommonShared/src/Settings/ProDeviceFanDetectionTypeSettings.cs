using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// How a fan controller port detects the kind of fan attached.
    /// </summary>
    [Serializable]
    public class ProDeviceFanDetectionTypeSettings
    {
        public ProDeviceFanDetectionTypeSettings() { }

        public ProDeviceFanDetectionTypeSettings(SensorInstance sensor)
        {
            this.Sensor = sensor;
        }

        public SensorInstance Sensor { get; set; }

        public ProDeviceFanDetectionType DetectionType { get; set; }
    }
}
