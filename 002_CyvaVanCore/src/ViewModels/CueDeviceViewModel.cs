using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A device that another program controls; the client only shows that it is there.
    /// </summary>
    public class CueDeviceViewModel : DeviceViewModelBase
    {
        public CueDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            this.Title = "CueDevice.Title";
        }
    }
}
