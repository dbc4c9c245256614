using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Crystal
{
    /// <summary>
    /// The fan part of the Crystal case; it controls its fans as the fan kit does.
    /// </summary>
    public class CrystalDeviceViewModel : JotunDeviceViewModel
    {
        public CrystalDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "Crystal.Title";
        }
    }
}
