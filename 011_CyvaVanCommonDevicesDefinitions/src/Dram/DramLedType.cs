namespace CyvaVan.Common.DevicesDefinitions.Dram
{
    /// <summary>
    /// Describes Dram led types
    /// </summary>
    public enum DramLedType
    {
        /// <summary>
        /// None is 0 and is the default when no led type is known.
        /// </summary>
        None = 0,

        // DIMM with single color led, non-individual, no special led cover
        SingleColor,

        // DIMM with RGB led, individual for each led, led cover added
        Rgb,

        // Newer RGB PRO led DIMM
        RgbPro,

        Unknown = None,

        Single = SingleColor,

        SingleLed = SingleColor,

        SINGLE = SingleColor,

        LightingNode = SingleColor,

        RgbLed = Rgb,

        RGB = Rgb,

        LightingNodeRGB = Rgb,

        RgbProLed = RgbPro,

        DramRgbProLed = RgbPro,

        RGB_PRO = RgbPro,

        RGBStrip1 = RgbPro,

        LightingNodeRGBPRO = RgbPro
    }
}
