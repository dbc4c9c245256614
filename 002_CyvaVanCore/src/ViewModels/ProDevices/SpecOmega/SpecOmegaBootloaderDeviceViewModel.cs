/*
 * A bootloader view model for the SpecOmega device that passes its instance and services to the
 * shared base and adds nothing.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;

namespace CyvaVan.Core.ViewModels.ProDevices.SpecOmega
{
    public class SpecOmegaBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public SpecOmegaBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
