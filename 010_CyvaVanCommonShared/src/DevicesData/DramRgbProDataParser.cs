/*
 * Translates generic LED strip group settings into DramRgbPro protocol values. The mode is mapped
 * to an effect type first, with unmapped modes falling back to Static. The color, direction and
 * speed overloads each take that effect type and return Undefined, or a fixed value, when the
 * effect does not use the setting. A caller therefore has to parse the mode before the other three
 * values.
 */
using System;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.DevicesData
{
    internal static class DramRgbProDataParser
    {
        #region Internal methods

        internal static DramRgbProEffectType Parse(LedStripGroupMode value)
        {
            // Only the seven listed modes have a direct counterpart; every other mode value
            // becomes Static.
            switch (value)
            {
                case LedStripGroupMode.ColorPulse:
                    return DramRgbProEffectType.ColorPulse;
                case LedStripGroupMode.ColorShift:
                    return DramRgbProEffectType.ColorShift;
                case LedStripGroupMode.ColorWave:
                    return DramRgbProEffectType.ColorWave;
                case LedStripGroupMode.Marquee:
                    return DramRgbProEffectType.Marquee;
                case LedStripGroupMode.RainbowWave:
                    return DramRgbProEffectType.RainbowWave;
                case LedStripGroupMode.SpiralRainbow:
                    return DramRgbProEffectType.SpiralRainbow;
                case LedStripGroupMode.Visor:
                    return DramRgbProEffectType.Visor;
                default:
                    return DramRgbProEffectType.Static;
            }
        }

        internal static DramRgbProColorMode Parse(LedStripColorType value, DramRgbProEffectType effectType)
        {
            // For the three rainbow effect types the color type is not read at all and Undefined
            // is returned.
            if (effectType == DramRgbProEffectType.SpiralRainbow ||
                effectType == DramRgbProEffectType.RainbowWave ||
                effectType == DramRgbProEffectType.Rainbow)
            {
                return DramRgbProColorMode.Undefined;
            }

            // Marquee and Static return Selected whatever the color type is; for example, a Static
            // group with Random color type still yields Selected.
            if (effectType == DramRgbProEffectType.Marquee ||
                effectType == DramRgbProEffectType.Static)
            {
                return DramRgbProColorMode.Selected;
            }

            switch (value)
            {
                case LedStripColorType.Random:
                    return DramRgbProColorMode.Random;
                // Fixed maps to Alternating rather than to a single color; this branch is reached
                // only for effects not filtered out above, such as ColorPulse, ColorShift,
                // ColorWave and Visor.
                case LedStripColorType.Fixed:
                    return DramRgbProColorMode.Alternating;
                default:
                    return DramRgbProColorMode.Undefined;
            }
        }

        internal static DramRgbProDirection Parse(LedStripGroupDirection value, DramRgbProEffectType effectType)
        {
            // SpiralRainbow uses rotation: Forward becomes Clockwise and Backward
            // CounterClockwise, while Left and Right give Undefined.
            if (effectType == DramRgbProEffectType.SpiralRainbow)
            {
                switch (value)
                {
                    case LedStripGroupDirection.Backward:
                        return DramRgbProDirection.CounterClockwise;
                    case LedStripGroupDirection.Forward:
                        return DramRgbProDirection.Clockwise;
                    default:
                        return DramRgbProDirection.Undefined;
                }
            }

            // These three effects accept all four directions, with Forward and Backward mapped to
            // Up and Down.
            if (effectType == DramRgbProEffectType.RainbowWave ||
                effectType == DramRgbProEffectType.ColorWave ||
                effectType == DramRgbProEffectType.Visor)
            {
                switch (value)
                {
                    case LedStripGroupDirection.Backward:
                        return DramRgbProDirection.Down;
                    case LedStripGroupDirection.Forward:
                        return DramRgbProDirection.Up;
                    case LedStripGroupDirection.Left:
                        return DramRgbProDirection.Left;
                    case LedStripGroupDirection.Right:
                        return DramRgbProDirection.Right;
                    default:
                        return DramRgbProDirection.Undefined;
                }
            }

            // Marquee accepts only Forward and Backward as Up and Down; Left or Right yields
            // Undefined.
            if (effectType == DramRgbProEffectType.Marquee)
            {
                switch (value)
                {
                    case LedStripGroupDirection.Backward:
                        return DramRgbProDirection.Down;
                    case LedStripGroupDirection.Forward:
                        return DramRgbProDirection.Up;
                    default:
                        return DramRgbProDirection.Undefined;
                }
            }

            // Any effect not handled above, such as Static, ColorPulse or ColorShift, gets no
            // direction.
            return DramRgbProDirection.Undefined;
        }

        internal static DramRgbProEffectSpeed Parse(LedStripGroupSpeed value, DramRgbProEffectType effectType)
        {
            // Static always gets an Undefined speed whatever the group's speed is; every other
            // effect maps the three speeds, with Middle becoming Medium and unknown values
            // becoming Undefined.
            if (effectType == DramRgbProEffectType.Static)
            {
                return DramRgbProEffectSpeed.Undefined;
            }

            switch (value)
            {
                case LedStripGroupSpeed.Fast:
                    return DramRgbProEffectSpeed.Fast;
                case LedStripGroupSpeed.Middle:
                    return DramRgbProEffectSpeed.Medium;
                case LedStripGroupSpeed.Slow:
                    return DramRgbProEffectSpeed.Slow;
                default:
                    return DramRgbProEffectSpeed.Undefined;
            }
        }
        #endregion Internal methods
    }
}
