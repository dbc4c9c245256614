/*
 * Stands for the Jotun controller while it sits in its bootloader; the shared bootloader base
 * handles flashing, progress and versions.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun
{
    public class JotunBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public JotunBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
