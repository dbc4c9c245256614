using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Coolit
{
    /// <summary>
    /// The Coolit controller whose headers each take a fan or a pump.
    /// </summary>
    public class WhiptailViewModel : CoolitDeviceViewModelBase
    {
        public WhiptailViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "Whiptail.Title";
        }
    }
}
