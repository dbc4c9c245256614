using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Surtur
{
    /// <summary>
    /// The lighting part of the Surtur device with its two channels.
    /// </summary>
    public class SurturLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public SurturLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "SurturLedDevice.Title";
        }
    }
}
