/*
 * A bootloader view model for the Crystal device that passes its instance and services to the
 * shared base and adds nothing.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;

namespace CyvaVan.Core.ViewModels.ProDevices.Crystal
{
    public class CrystalBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public CrystalBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
