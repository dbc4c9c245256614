/*
 * Sensor kinds numbered 0 to 8; FanPwm and the members after it take implicit values that follow
 * FanRpm (2).
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    public enum ValvoNiaProSensorType
    {
        DeviceName = 0,
        Temperature = 1,
        FanRpm = 2,
        FanPwm,
        PumpRpm,
        FirmwareVersion,
        Led,
        LedColor,
        FirmwareUpdate,
        /// <summary>
        /// Each alias from here maps a second name to one of those nine values.
        /// </summary>
        Name = DeviceName,
        FanSpeed = FanRpm,
        FanDutyCycle = FanPwm,
        PumpSpeed = PumpRpm,
        LightingMode = Led,
        LightingColor = LedColor,
        StartFirmwareUpdate = FirmwareUpdate,
    }
}
