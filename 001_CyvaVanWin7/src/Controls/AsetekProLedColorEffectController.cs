/*
 * Computes the color an Asetek Pro LED preview shows at a given frame. NextIteration chooses the
 * source: the alert color comes first, then the animated path for the LED mode, otherwise a static
 * color. Each path writes into the caller's resultColor. It returns true when that color differs
 * from the previous one, or on the first frame, which tells the control to redraw. Blink and pulse
 * fade each palette color against the off color along a curve, while color shift and rainbow
 * cross-fade between neighbouring palette colors.
 */
using System;
using System.Windows.Media;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using NLog;

namespace CyvaVan.Win7.Controls
{
    public class AsetekProLedColorEffectController
    {
        public static bool NextIteration(AsetekProLedColorSensorViewModel model, int iterationCounter, LedColorTempControlledEffectParameters tempFxParams, ref Color resultColor, ref bool isFirstFrame)
        {
            if (model.IsAlertStateEnabled)
            {
                return NextStaticIteration(model.AlertStateColor, ref resultColor, ref isFirstFrame);
            }

            if (model.IsAnimationEnabled)
            {
                return NextAnimatedIteration( model, iterationCounter, tempFxParams, ref resultColor, ref isFirstFrame);
            }

            return NextStaticIteration(model, ref resultColor, ref isFirstFrame);
        }

        public static bool NextStaticIteration(RgbColor sourceColor, ref Color resultColor, ref bool isFirstFrame)
        {
            Color oldColor = resultColor;
            resultColor = LedExtensions.ToColor(sourceColor);

            return isFirstFrame || !oldColor.Equals(resultColor);
        }

        /// <summary>
        /// Without animation, Constant shows MainLed, TemperatureControlled shows the first
        /// temperature color, and every other mode shows the first palette color.
        /// </summary>
        public static bool NextStaticIteration(AsetekProLedColorSensorViewModel model, ref Color resultColor, ref bool isFirstFrame)
        {
            RgbColor sourceColor = new RgbColor();
            switch (model.Mode)
            {
                case AsetekProLedMode.Constant:
                    sourceColor = model.MainLed;
                    break;

                case AsetekProLedMode.TemperatureControlled:
                    sourceColor = model.TempModeColors[0];
                    break;

                default:
                    sourceColor = model.Colors[0];
                    break;
            }

            return NextStaticIteration(sourceColor, ref resultColor, ref isFirstFrame);
        }

        public static bool NextAnimatedIteration(AsetekProLedColorSensorViewModel model, int iterationCounter, LedColorTempControlledEffectParameters tempFxParams, ref Color resultColor, ref bool isFirstFrame)
        {
            Color oldColor = resultColor;
            // A mode not listed here leaves resultColor unchanged, so the method then returns true
            // only on the first frame.
            switch (model.Mode)
            {
                case AsetekProLedMode.Constant:
                    Color c = LedExtensions.ToColor(model.MainLed);
                    resultColor = c;
                    break;

                case AsetekProLedMode.Blink:
                    // The speed getters return frames per color, and each mode scales that number
                    // here. For example, Blink at Normal gives 10 * 0.9 = 9 frames per color.
                    resultColor = GetPatternColor(model, iterationCounter, GetColorBlinkSpeed(model.SpeedMode) * 0.9, Blink);
                    break;

                case AsetekProLedMode.Pulse:
                    resultColor = GetPatternColor(model, iterationCounter, GetColorPulseSpeed(model.SpeedMode) * 1.27, Pulse);
                    break;

                case AsetekProLedMode.ColorShift:
                    resultColor = GetShiftColor(model, iterationCounter, GetColorShiftSpeed(model.SpeedMode) * 0.98, model.NumberOfColors);
                    break;

                case AsetekProLedMode.Rainbow:
                    // Rainbow always cycles through the first seven palette entries, so Colors
                    // needs at least seven.
                    resultColor = GetShiftColor(model, iterationCounter, GetRainbowSpeed(model.SpeedMode) * 0.98, 7);
                    break;

                case AsetekProLedMode.TemperatureControlled:
                    // Temperature mode shows the model's current Value color directly; it does not
                    // depend on the frame.
                    resultColor = LedExtensions.ToColor(model.Value);
                    break;
            }

            return isFirstFrame || !oldColor.Equals(resultColor);
        }

        private static Color GetPatternColor(AsetekProLedColorSensorViewModel model, int iterationCounter, double speed, Func<double, double> pattern)
        {
            // One full cycle lasts speed frames per color. The modulo uses the truncated cycle
            // while the division uses the exact one, which keeps progress below 1 and the color
            // index in range. For example, Pulse at Normal with 2 colors gives 55 * 1.27 * 2 =
            // 139.7; the modulo uses 139, so the largest progress is 138 / 139.7. If
            // NumberOfColors is 0, the int modulo divides by zero and the exception reaches the
            // control's catch.
            double cycleTime = speed * model.NumberOfColors;
            double progress = (iterationCounter % (int)cycleTime) / cycleTime;
            double partForColor = 1.0 / model.NumberOfColors;
            // Example: Blink at Normal with 2 colors has cycleTime 18. Iteration 23 gives progress
            // 5 / 18 = 0.278, index 0 and local progress 0.556, which the Blink curve maps to 0.
            int currentColorIndex = (int)Math.Floor(progress / partForColor);
            double colorProgress = pattern.Invoke((progress - currentColorIndex * partForColor) / partForColor);

            // The pattern's value is the blend weight between the palette color and the off color.
            return LedExtensions.Blend(LedExtensions.ToColor(model.Colors[currentColorIndex]), LedExtensions.DEFAULT_OFF_COLOR, colorProgress);
        }

        private static Color GetShiftColor(AsetekProLedColorSensorViewModel model, int iterationCounter, double speed, int numberOfColors)
        {
            double cycleTime = speed * numberOfColors;
            double progress = (iterationCounter % (int)cycleTime) / cycleTime;
            double partForColor = 1.0 / numberOfColors;
            // Floor gives the color being left and ceiling the one being approached; on an exact
            // boundary both are equal and that color is shown unblended. Example: ColorShift at
            // Fast with 3 colors has cycleTime 14.7 * 3 = 44.1. Iteration 20 then gives progress
            // 0.4535, ratio 1.36, current index 1, next index 2 and colorProgress 0.36.
            int currentColorIndex = (int)Math.Floor(progress / partForColor);
            int nextColorIndex = (int)Math.Ceiling(progress / partForColor);
            // Past the last color the fade wraps to the first color, which closes the loop.
            if (nextColorIndex >= numberOfColors)
            {
                nextColorIndex = 0;
            }

            double colorProgress = (progress - currentColorIndex * partForColor) / partForColor;

            Color tmpColor = LedExtensions.ToColor(model.Colors[nextColorIndex]);
            if (currentColorIndex != nextColorIndex)
            {
                tmpColor = LedExtensions.Blend(tmpColor, LedExtensions.ToColor(model.Colors[currentColorIndex]), colorProgress);
            }

            return tmpColor;
        }

        /// <summary>
        /// Gives frames per color for pulse; Slow and any unrecognised speed mode share the slowest
        /// value.
        /// </summary>
        private static byte GetColorPulseSpeed(ValvoNiaProSpeedMode speedMode)
        {
            switch (speedMode)
            {
                case ValvoNiaProSpeedMode.Fast:
                    return 30;

                case ValvoNiaProSpeedMode.Normal:
                    return 55;

                case ValvoNiaProSpeedMode.Slow:
                default:
                    return 80;
            }
        }

        /// <summary>
        /// Gives frames per color for color shift, with the same fallback to the slow value.
        /// </summary>
        private static byte GetColorShiftSpeed(ValvoNiaProSpeedMode speedMode)
        {
            switch (speedMode)
            {
                case ValvoNiaProSpeedMode.Fast:
                    return 15;

                case ValvoNiaProSpeedMode.Normal:
                    return 40;

                case ValvoNiaProSpeedMode.Slow:
                default:
                    return 70;
            }
        }

        /// <summary>
        /// Gives frames per color for rainbow; each speed step doubles the frame count.
        /// </summary>
        private static byte GetRainbowSpeed(ValvoNiaProSpeedMode speedMode)
        {
            switch (speedMode)
            {
                case ValvoNiaProSpeedMode.Fast:
                    return 12;

                case ValvoNiaProSpeedMode.Normal:
                    return 24;

                case ValvoNiaProSpeedMode.Slow:
                default:
                    return 48;
            }
        }

        private static byte GetColorBlinkSpeed(ValvoNiaProSpeedMode speedMode)
        {
            switch (speedMode)
            {
                case ValvoNiaProSpeedMode.Fast:
                    return 5;

                case ValvoNiaProSpeedMode.Normal:
                    return 10;

                case ValvoNiaProSpeedMode.Slow:
                default:
                    return 15;
            }
        }

        /// <summary>
        /// The curve runs over one color's local progress. It holds 1 for the first half, then
        /// drops to 0 between 0.5 and 0.501, which makes a near step.
        /// </summary>
        private static double Blink(double progress)
        {
            double[] x = new double[] { 0.0, 0.5, 0.501, 1.0 };
            double[] y = new double[] { 1.0, 1.0, 0.0, 0.0 };

            return TableLinearInterpolator.Interpolate(progress, x, y);
        }

        /// <summary>
        /// The curve stays at 0 until 0.1, rises to 0.8 by 0.33 and to 1 by 0.4, holds until 0.7,
        /// then falls back to 0 by 0.9.
        /// </summary>
        private static double Pulse(double progress)
        {
            double[] x = new double[] { 0.0, 0.1, 0.33, 0.4, 0.7, 0.77, 0.9, 1.0 };
            double[] y = new double[] { 0.0, 0.0, 0.8, 1.0, 1.0, 0.8, 0.0, 0.0 };

            return TableLinearInterpolator.Interpolate(progress, x, y);
        }

        /// <summary>
        /// A triangle curve that rises from 0 to 1 at the midpoint and falls back to 0.
        /// </summary>
        private static double Shift(double progress)
        {
            double[] x = new double[] { 0.0, 0.5, 1.0 };
            double[] y = new double[] { 0.0, 1.0, 0.0 };

            return TableLinearInterpolator.Interpolate(progress, x, y);
        }
    }
}
