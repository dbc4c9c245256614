/*
 * Sensor types for Dram devices, numbered from 0 in declaration order, from DeviceName (0) to
 * Output3 (19). Every member after Output3 is an alias that shares an earlier value. A switch with
 * both an alias and its target as case labels will not compile, and Enum.ToString may return
 * either name.
 */
namespace CyvaVan.Common.DevicesDefinitions.Dram
{
    /// <summary>
    /// Describes sesor types available for Dram devices
    /// </summary>
    public enum DramSensorType
    {
        DeviceName = 0,
        Temperature,
        Fan,
        FanPwm,
        Voltage,
        Load,
        FirmwareVersion,
        BootloaderVersion,
        UISyncStrobe,
        Led,
        FirmwareProgress,
        FirmwareError,
        Color,
        TemperatureLevel,
        TemperatureFactor,
        AmbientTemperatureFactor,
        /// <summary>
        /// Output0 to Output3 take 16 to 19, so inserting a member above them shifts these and
        /// every later implicit value.
        /// </summary>
        Output0,
        Output1,
        Output2,
        Output3,
        Name = DeviceName,
        LED_SENSOR_DEVICE_NAME = DeviceName,
        LED_SENSOR_LIGHTING_WINDOWS_UI_STROBE = UISyncStrobe,
        ModuleLed = Led,
        Firmware = FirmwareVersion,
        DramRgbProAppVersion = FirmwareVersion,
        Bootloader = BootloaderVersion,
        DramRgbProBootloaderVersion = BootloaderVersion,
        FirmwareLoadingProcess = FirmwareProgress,
        FwUpdateProgress = FirmwareProgress,
        FirmwareUpdateError = FirmwareError,
        FwUpdateFailed = FirmwareError
    }
}
