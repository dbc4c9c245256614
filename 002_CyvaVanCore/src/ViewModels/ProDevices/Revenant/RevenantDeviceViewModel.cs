using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Revenant
{
    /// <summary>
    /// The fan part of the Revenant cooler; it controls its fans as the fan kit does.
    /// </summary>
    public class RevenantDeviceViewModel : JotunDeviceViewModel
    {
        public RevenantDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "Revenant.Title";
        }
    }
}
