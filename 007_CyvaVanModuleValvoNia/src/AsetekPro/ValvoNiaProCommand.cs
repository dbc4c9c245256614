/*
 * Defines the one-byte opcodes of the pro cooler protocol. The high nibble groups them: 0x1_ for
 * identity, store and firmware; 0x2_ for temperature and pump; 0x3_ for fan; 0x4_ for LED.
 */
namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    /// <summary>
    /// The one-byte opcode that starts every request to the cooler and every reply from it,
    /// grouped by function.
    /// </summary>
    public enum ValvoNiaProCommand : byte
    {
        /// <summary>
        /// The output buffer's constructor writes these values as they stand. A reply's byte 0 is
        /// cast back to this type, and a byte not listed here still casts without an error.
        /// </summary>
        EnterBootloaderMode = 0x10,
        GetLuid = 0x11,
        SetLuid = 0x12,
        GetStoreState = 0x13,
        GetFirmwareVersion = 0x14,

        GetTemperature = 0x20,
        GetPumpSpeed = 0x21,
        SetPumpMode = 0x22,
        UseExternalTemperature = 0x23,
        SetExternalTemperature = 0x24,

        GetFanSpeed = 0x30,
        SetFanSpeedPWM = 0x31,
        SetFanSpeedRPM = 0x32,
        SetFanCurve = 0x33,
        SetFanZeroRPMMode = 0x34,
        GetFanSafetyProfile = 0x35,
        SetFanSafetyProfile = 0x36,

        GetLedEnabled = 0x40,
        SetLedEnabled = 0x41,
        SetLedColorShift = 0x42,
        SetLedColorShiftSettings = 0x43,
        SetLedBreathing = 0x44,
        SetLedBreathingSettings = 0x45,
        SetLedStrobe = 0x46,
        SetLedTempMode = 0x47,
        SetLedTempModeSettings = 0x48,
        SetLedCUEMode = 0x49,
        SetLedCUEModeData = 0x4A,
    }
}
