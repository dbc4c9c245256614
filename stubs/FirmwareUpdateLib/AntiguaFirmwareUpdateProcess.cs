// Stands in for the firmware loader library's update of the lighting controller.
using CyvaVan.Common.Shared.Communication;
using FirmwareUpdateLib.FirmwareUpdate;

namespace FirmwareUpdateLib.Antigua
{
    public class AntiguaFirmwareUpdateProcess : BootloaderUpdateProcess
    {
        public AntiguaFirmwareUpdateProcess(IHidCommunication communication, string fileName)
            : base(communication, fileName)
        {
        }
    }
}
