/*
 * Names the Coolit liquid cooler; its model, sensors and data handling come from the Coolit base.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Coolit
{
    /// <summary>
    /// A Coolit liquid cooler.
    /// </summary>
    public class CoolitCoolerViewModel : CoolitDeviceViewModelBase
    {
        public CoolitCoolerViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "CoolitCooler.Title";
        }
    }
}
