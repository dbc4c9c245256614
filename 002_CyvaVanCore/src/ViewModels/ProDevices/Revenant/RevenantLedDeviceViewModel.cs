using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Revenant
{
    /// <summary>
    /// The lighting part of the Revenant cooler with its two channels.
    /// </summary>
    public class RevenantLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public RevenantLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "RevenantLedDevice.Title";
        }
    }
}
