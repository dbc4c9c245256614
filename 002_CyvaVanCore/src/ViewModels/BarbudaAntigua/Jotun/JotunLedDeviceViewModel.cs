/*
 * Builds the two strips of the Jotun lighting part itself, where the base would build them through
 * the sensor factory.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun
{
    /// <summary>
    /// The lighting part of the fan kit controller.
    /// </summary>
    public class JotunLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public JotunLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "JotunLedDevice.Title";
        }

        protected override LedStripSensorViewModelBase CreateStrip(SensorViewModelFactory factory, ProDeviceLedStripIndexType index)
        {
            // The label is the index's numeric value plus one, so an index with value 0 is
            // labelled "LED #1" and value 1 is labelled "LED #2".
            return new JotunLedStripSensorViewModel(new ProDeviceSensorID(ProDeviceSensorType.LedStrip) { LedIndex = index }, this, "LED #" + ((int)index + 1), this.CommonServices);
        }
    }
}
