/*
 * Builds the Barbuda fan controller with a Barbuda sensor collection made from the factory. When a
 * fan's settings change, they go out through the Pro fan base, tied to the temperature sensor the
 * fan is grouped under.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda
{
    public class BarbudaDeviceViewModel : ProFanDeviceViewModelBase, IFirmwareUpdateable, IDeviceFirmwareStart
    {
        public BarbudaDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices)
        {
            this.Title = "Barbuda.Title";
            this.SensorsCollection = new DeviceSensorCollection<BarbudaSensorID>(this, new BarbudaSensorCollectionComponent(factory));
        }

        /// <summary>
        /// The update has no way to flash the running controller; new firmware goes in only
        /// through its bootloader.
        /// </summary>
        public bool CanUpgradeFirmwareWithUsb => false;

        public void UpdateFanState(BarbudaFanSensorViewModel fan)
        {
            // A fan not grouped under a Barbuda temperature sensor passes null, and the base then
            // uses the external temperature.
            this.SendFanSettings(fan.CurrentFanSettings, (fan.Group as BarbudaTempSensorViewModel)?.SensorId.TempIndex);
        }
    }
}
