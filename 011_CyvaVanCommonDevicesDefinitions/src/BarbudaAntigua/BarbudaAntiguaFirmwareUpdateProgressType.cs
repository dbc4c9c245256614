/*
 * Firmware update progress codes for idle, percent and error, with PercentsCompleted and
 * StatusMessage as aliases of the last two.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua
{
    public enum BarbudaAntiguaFirmwareUpdateProgressType : byte
    {
        Idle = 0x00,
        Percents = 0x01,
        Error = 0x02,
        PercentsCompleted = Percents,
        StatusMessage = Error,
    }
}
