using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda
{
    /// <summary>
    /// The lighting part of the case controller; its firmware is the controller's.
    /// </summary>
    public class BarbudaLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public BarbudaLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "BarbudaLedDevice.Title";
        }
    }
}
