/*
 * Command codes 0 to 17 for ValvoNia Pro devices. Each code is set explicitly, so the numbers stay
 * fixed if members are reordered. Every member from FanMode down is an alias of one of these
 * codes, which leaves 18 distinct values.
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    public enum ValvoNiaProCommandType
    {
        PumpMode = 0,
        FanCurveMode = 1,
        FanSafetyProfile = 2,
        FanCustomCurve = 3,
        FanFixedRpm = 4,
        FanFixedPwm = 5,
        FanZeroRpm = 6,
        LedColorSettings = 7,
        LedSpeedSettings = 8,
        LedTempModeSettings = 9,

        LedSetColorShift = 10,
        LedSetStrobe = 11,
        LedSetBreathing = 12,
        LedSetTempMode = 13,

        EnterBootloaderMode = 14,
        StoreInEEPROM = 15,

        DirectLight = 16,

        StorageMode = 17,

        /// <summary>
        /// FanMode equals PumpMode (0), not a separate fan command, so comparing a value against
        /// either name gives the same result.
        /// </summary>
        FanMode = PumpMode,

        SafetyProfile = FanSafetyProfile,

        TemperatureChart = FanCustomCurve,

        FanSpeedControlRPM = FanFixedRpm,

        FanSpeedControlPWM = FanFixedPwm,

        FanZeroRPM = FanZeroRpm,

        LedColorShift = LedColorSettings,

        LedBreathing = LedSpeedSettings,

        LedTemperature = LedTempModeSettings,

        SetLedColorShift = LedSetColorShift,

        SetLedStrobe = LedSetStrobe,

        SetLedBreathing = LedSetBreathing,

        /// <summary>
        /// SetLedTestMode has the value 13, the same as LedSetTempMode.
        /// </summary>
        SetLedTestMode = LedSetTempMode,

        StartFirmwareUpdate = EnterBootloaderMode,

        Store = StoreInEEPROM,

        DirectLightControl = DirectLight,
    }
}
