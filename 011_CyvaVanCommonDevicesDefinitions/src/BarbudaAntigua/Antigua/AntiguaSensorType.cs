/*
 * Byte codes 0x00 to 0x04 for Antigua readings; Led, Version and the upper-case name only alias
 * existing values, so ToString may print either name.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua
{
    public enum AntiguaSensorType : byte
    {
        LedStrip = 0x00,
        FirmwareVersion = 0x01,
        BootloaderVersion = 0x02,
        Protocol = 0x03,
        LedColor = 0x04,
        Led = LedStrip,
        Version = FirmwareVersion,
        SENSOR_TYPE_BOOTLOADER_VERSION = BootloaderVersion,
    }
}
