namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripMode : byte
    {
        /// <summary>
        /// Disconnected is zero, so an unset value means no device; the others are numbered by
        /// position.
        /// </summary>
        Disconnected = 0x00,
        RGBLedStrip,
        RGBLedFan,
        RGBLedSpFan,
        RGBLedLlFan,
        RGBAirflow,
        RGBLedMlFan,
        RGBSpecOmegaLedStrip,
        DramRGBPro,
    }
}
