/*
 * Names the Coolit lighting controller; its model, sensors and data handling come from the Coolit
 * base.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Coolit
{
    /// <summary>
    /// The Coolit lighting controller.
    /// </summary>
    public class LightingNodeViewModel : CoolitDeviceViewModelBase
    {
        public LightingNodeViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "LightingNode.Title";
        }
    }
}
