/*
 * Stands for the Antigua lighting receiver while it sits in its bootloader; the shared bootloader
 * base handles flashing, progress and versions.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua
{
    public class AntiguaBootloaderDeviceViewModel : BootloaderDeviceViewModelBase
    {
        public AntiguaBootloaderDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }
    }
}
