using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Surtur
{
    /// <summary>
    /// The fan part of the Surtur device; it controls its fans as the fan kit does.
    /// </summary>
    public class SurturDeviceViewModel : JotunDeviceViewModel
    {
        public SurturDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "Surtur.Title";
        }
    }
}
