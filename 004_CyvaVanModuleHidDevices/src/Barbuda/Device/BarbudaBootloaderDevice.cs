/*
 * Wraps a HID device in bootloader mode, exposing its serial and bootloader version as text and
 * running a firmware update over the HID communication.
 */
using System;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using FirmwareUpdateLib.Barbuda;

namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    /// <summary>
    ///  Describes Barbuda Bootloader device
    /// </summary>
    public class BarbudaBootloaderDevice : IBarbudaBootloaderDevice
    {
        private readonly BarbudaAntiguaHidCommunication hidCommunication;

        public BarbudaBootloaderDevice(BarbudaAntiguaHidDevice hidDevice)
        {
            // Formatted as at least four lowercase hex digits, so 255 becomes "00ff".
            Serial = hidDevice.VersionNumber.ToString("x4");
            // Splits the number by hundreds with no zero padding: 123 gives "1.23" and 105 gives
            // "1.5".
            BootloaderVersion = $"{hidDevice.BootloaderVersion / 100}.{(hidDevice.BootloaderVersion % 100)}";

            hidCommunication = new BarbudaAntiguaHidCommunication(hidDevice);
        }

        public string Serial { get; private set; }

        public string BootloaderVersion { get; private set; }

        public void RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError)
        {
            var process = new BarbudaFirmwareUpdateProcess(hidCommunication, fileName);
            process.ProgressChanged += (o, e) => { onProgressChanged(e.Percents); };
            
            try
            {
                process.UpdateFirmware();
            }
            catch (FirmwareUpdateException exception)
            {
                // Only FirmwareUpdateException is turned into an error message; any other
                // exception passes to the caller.
                onError(exception.Error.ToString());
            }
        }

        public void Dispose()
        {
            hidCommunication.Dispose();
        }
    }
}
