// Stands in for the firmware loader library's update of the fan and lighting controller.
using CyvaVan.Common.Shared.Communication;
using FirmwareUpdateLib.FirmwareUpdate;

namespace FirmwareUpdateLib.Barbuda
{
    public class BarbudaFirmwareUpdateProcess : BootloaderUpdateProcess
    {
        public BarbudaFirmwareUpdateProcess(IHidCommunication communication, string fileName)
            : base(communication, fileName)
        {
        }
    }
}
