/*
 * Builds the Jotun fan kit controller with a Jotun sensor collection. It sends a fan's settings
 * through the Pro fan base, tied to the fan's Jotun temperature sensor if it has one, or else to
 * the external temperature.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun
{
    public class JotunDeviceViewModel : ProFanDeviceViewModelBase
    {
        public JotunDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices)
        {
            this.Title = "Jotun.Title";
            this.SensorsCollection = new DeviceSensorCollection<JotunSensorID>(this, new JotunSensorCollectionComponent(factory));
        }

        public void UpdateFanState(JotunFanSensorViewModel fan)
        {
            this.SendFanSettings(fan.CurrentFanSettings, (fan.Group as JotunTempSensorViewModel)?.SensorId.TempIndex);
        }
    }
}
