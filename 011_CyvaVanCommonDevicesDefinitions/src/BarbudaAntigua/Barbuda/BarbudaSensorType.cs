/*
 * Byte codes 0x00 to 0x0D for Barbuda sensor readings and settings.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public enum BarbudaSensorType : byte
    {
        FanPower = 0x00,
        FanSpeed = 0x01,
        Temperature = 0x02,
        LedStrip = 0x03,
        FirmwareVersion = 0x04,
        BootloaderVersion = 0x05,
        Protocol = 0x06,
        Voltage = 0x07,
        LedColor = 0x08,
        AmbientTemperatureFixRPM = 0x09,
        AmbientTemperatureOptRPM = 0x0A,
        DeviceId = 0x0B,
        IgnoreDeviceConfig = 0x0C,
        Name = 0x0D,
        /// <summary>
        /// Every member from here down is an alias: RPM and Fan both equal FanSpeed, 0x01, and
        /// Group equals LedColor, 0x08. Because of this, a switch cannot list aliases of one value
        /// as separate cases.
        /// </summary>
        Fan = FanSpeed,
        RPM = FanSpeed,
        Temp = Temperature,
        Volt = Voltage,
        Led = LedStrip,
        LEDControler = LedStrip,
        LedChannel = LedStrip,
        Group = LedColor,
        ProtocolVersion = Protocol,
        GeneralPurpose = FirmwareVersion,
        Firmware = FirmwareVersion,
    }
}
