/*
 * Byte device modes with implicit values from Disconnected at 0x00 to RGW at 24, followed by
 * aliases.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripMode : byte
    {
        Disconnected = 0x00,
        /// <summary>
        /// Members after Disconnected take implicit values, so inserting one here shifts every
        /// later value; for example, Pump is 23 and RGW is 24.
        /// </summary>
        RGBLedStrip,
        RGBLedFan,
        RGBLedSpFan,
        RGBLedLlFan,
        RGBAirflow,
        RGBLedMlFan,
        RGBSpecOmegaLedStrip,
        DramRGBPro,
        HDFan,
        Jotun,
        Crystal,
        Planar,
        Graphic,
        Ring,
        Inline,
        Led,
        LedMxH,
        LedMxV,
        FixedColor,
        Full,
        Audio,
        RadioMode,
        Pump,
        RGW,
        /// <summary>
        /// None, Off and NotInstalled all equal 0 and mean Disconnected; Customized equals
        /// DramRGBPro (8).
        /// </summary>
        None = Disconnected,
        Off = Disconnected,
        NotInstalled = Disconnected,
        LedStrip = RGBLedStrip,
        Fan = RGBLedFan,
        SPFan = RGBLedSpFan,
        LLFan = RGBLedLlFan,
        AirflowFan = RGBAirflow,
        MLFan = RGBLedMlFan,
        SpecOmega = RGBSpecOmegaLedStrip,
        SpecOmegaRgb = RGBSpecOmegaLedStrip,
        LedSPECLED = RGBSpecOmegaLedStrip,
        DramRgbPro = DramRGBPro,
        LedRGBPro = DramRGBPro,
        Customized = DramRGBPro,
    }
}
