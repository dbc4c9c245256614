/*
 * Four distinct byte values, 0x00 to 0x03; the other twelve names are aliases.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramLedRgbMode : byte
    {
        Static = 0x00,
        ColorPulse = 0x01,
        ColorShift = 0x02,
        Rainbow = 0x03,
        /// <summary>
        /// Because aliases share values, a stored 0x03 cannot tell Wave from Rainbow or Flash.
        /// </summary>
        Pulse = ColorPulse,
        Blink = ColorPulse,
        AlternatingColor = ColorPulse,
        Cycle = ColorShift,
        Breathing = ColorShift,
        ColorFaderSlow = ColorShift,
        Flash = Rainbow,
        ColorCycle = Rainbow,
        RainbowWave = Rainbow,
        RainbowMorph = Rainbow,
        Wave = Rainbow,
        ColorFader = Rainbow,
    }
}
