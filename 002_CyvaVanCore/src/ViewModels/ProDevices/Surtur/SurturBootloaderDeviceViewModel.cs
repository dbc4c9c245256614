/*
 * A bootloader view model for the Surtur device that passes its instance and services to the
 * shared base and adds nothing.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;

namespace CyvaVan.Core.ViewModels.ProDevices.Surtur
{
    public class SurturBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public SurturBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
