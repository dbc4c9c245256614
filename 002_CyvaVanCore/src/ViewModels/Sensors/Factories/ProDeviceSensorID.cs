/*
 * Key of a sensor on a Pro protocol device: its type plus fan, temperature, voltage and LED strip
 * indexes. As a struct it compares by these values.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// Value key for a sensor of a device speaking the Pro protocol.
    /// </summary>
    public struct ProDeviceSensorID
    {
        /// <summary>
        /// Fan and temperature default to All and voltage to 12V; LedIndex is not a parameter and
        /// stays at its default unless set afterwards.
        /// </summary>
        public ProDeviceSensorID(ProDeviceSensorType sensorType, ProDeviceFanIndexType fanIndex = ProDeviceFanIndexType.All,
            ProDeviceTempIndexType tempIndex = ProDeviceTempIndexType.All,
            ProDeviceVoltageIndexType voltageIndex = ProDeviceVoltageIndexType.Voltage12V) : this()
        {
            this.FanIndex = fanIndex;
            this.TempIndex = tempIndex;
            this.SensorType = sensorType;
            this.VoltageIndex = voltageIndex;
        }

        public ProDeviceFanIndexType FanIndex { get; set; }

        public ProDeviceTempIndexType TempIndex { get; set; }

        public ProDeviceVoltageIndexType VoltageIndex { get; set; }

        /// <summary>
        /// Used by the factory only for LED strip names.
        /// </summary>
        public ProDeviceLedStripIndexType LedIndex { get; set; }

        public ProDeviceSensorType SensorType { get; set; }
    }
}
