using System;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A device in its bootloader, which flashes a firmware file and reports how far it got.
    /// </summary>
    public interface IBootloaderFirmwareLoad
    {
        event EventHandler FirmwareLoaded;

        event EventHandler FirmwareUpdateError;

        event EventHandler<int> FirmwareProcess;

        void UpdateFirmware(string path);
    }
}
