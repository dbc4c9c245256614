/*
 * Stands for the Barbuda controller while it sits in its bootloader; the shared bootloader base
 * handles flashing, progress and versions.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda
{
    public class BarbudaBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public BarbudaBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
