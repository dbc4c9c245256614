/*
 * Byte codes naming Antigua controller targets; DeviceCommand is an alias that shares
 * StartFirmwareUpdate's value, 0x00.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua
{
    public enum AntiguaControllerType : byte
    {
        StartFirmwareUpdate = 0x00,
        Led = 0x01,
        DeviceCommand = StartFirmwareUpdate,
    }
}
