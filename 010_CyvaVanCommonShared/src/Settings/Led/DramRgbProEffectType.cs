/*
 * Effect kinds stored as bytes, each explicitly numbered from 0 to 18.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramRgbProEffectType : byte
    {
        ColorShift = 0,
        ColorPulse = 1,
        SpiralRainbow = 2,
        RainbowWave = 3,
        ColorWave = 4,
        Visor = 5,
        Rain = 6,
        Marquee = 7,
        Rainbow = 8,
        Sequential = 9,
        Static = 10,
        TypeLightingGradient = 11,
        TypeLightingRipple = 12,
        AdvancedSolid = 13,
        AdvancedGradient = 14,
        AdvancedRipple = 15,
        AdvancedWave = 16,
        Recorded = 17,
        Direct = 18,
        /// <summary>
        /// AnimationNone and ADVANCED_ANIMATION add no new value, because both equal Static (10); a
        /// stored 10 therefore reads back under any of these three names.
        /// </summary>
        AnimationNone = Static,
        ADVANCED_ANIMATION = Static
    }
}
