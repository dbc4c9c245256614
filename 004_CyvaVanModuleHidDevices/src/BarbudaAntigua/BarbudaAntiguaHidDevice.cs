/*
 * Extends the generic HID device with a bootloader version taken from the hardware ID, which is
 * lowercased and treated as empty when null so the "rev" search ignores case.
 */
using CyvaVan.Module.HidDevices.Models;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    public class BarbudaAntiguaHidDevice : HidDevice
    {
        public BarbudaAntiguaHidDevice(BaseBarbudaAntiguaDeviceEntity device, IHidDeviceManager deviceManager)
            : base(device.DeviceID, deviceManager)
        {
            var hwInfo = (device.HardwareID ?? string.Empty).ToLowerInvariant();
            BootloaderVersion = ParseHexId(hwInfo, hwInfo.IndexOf("rev"));
        }

        public ushort BootloaderVersion { get; private set; }
    }
}
