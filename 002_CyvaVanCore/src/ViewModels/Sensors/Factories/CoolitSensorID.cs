using CyvaVan.Common.DevicesDefinitions.Coolit;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// Key of a Coolit sensor: its kind and the port it sits on.
    /// </summary>
    public struct CoolitSensorID
    {
        public CoolitSensorID(CoolitSensorType sensorType, CoolitSensorAddress portIndex)
            : this()
        {
            this.SensorType = sensorType;
            this.PortIndex = portIndex;
        }

        public CoolitSensorType SensorType { get; set; }

        public CoolitSensorAddress PortIndex { get; set; }
    }
}
