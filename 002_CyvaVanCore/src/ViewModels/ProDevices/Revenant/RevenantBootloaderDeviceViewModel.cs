/*
 * A bootloader view model for the Revenant device that passes its instance and services to the
 * shared base and adds nothing.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;

namespace CyvaVan.Core.ViewModels.ProDevices.Revenant
{
    public class RevenantBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public RevenantBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
