/*
 * Gives the Crystal lighting device its title key and builds each of its strips as a
 * CrystalLedStripSensorViewModel instead of the base's default strip.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Crystal
{
    /// <summary>
    /// The lighting part of the Crystal case: two channels, the first with the front IO and logo.
    /// </summary>
    public class CrystalLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public CrystalLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "CrystalLedDevice.Title";
        }

        protected override LedStripSensorViewModelBase CreateStrip(SensorViewModelFactory factory, ProDeviceLedStripIndexType index)
        {
            // The strip's sensor ID carries the channel index, and its name counts from one, so an
            // index with value 0 is named "LED #1" and value 1 is "LED #2".
            return new CrystalLedStripSensorViewModel(new ProDeviceSensorID(ProDeviceSensorType.LedStrip) { LedIndex = index }, this, "LED #" + ((int)index + 1), this.CommonServices);
        }
    }
}
