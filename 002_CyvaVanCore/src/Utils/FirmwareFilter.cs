using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Dram;

namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// The file types the firmware file dialog offers for a device.
    /// </summary>
    public static class FirmwareFilter
    {
        public static string GetFilter(DeviceViewModelBase device)
        {
            return device is DramLedViewModel ? "Firmware (*.frmw)|*.frmw" : "Firmware (*.bin)|*.bin";
        }
    }
}
