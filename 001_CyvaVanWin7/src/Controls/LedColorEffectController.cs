/*
 * Works out which colour one LED preview should show on a given animation frame, and whether that
 * colour changed enough to need a redraw. NextIteration picks the animated or static path from the
 * view model's animation flag. Both paths overwrite the caller's colour through the ref parameter
 * and compare the result with the value it held on entry. When fade parameters are supplied, the
 * animated path blends between a start colour and an end colour over ten frames.
 */
namespace CyvaVan.Win7.Controls
{
    #region usings

    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    using CyvaVan.Common.Shared.Extensions;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Core.ViewModels.Sensors;

    #endregion

    public class LedColorEffectController
    {
        public static bool NextIteration(
            CoolitLedColorSensorViewModel model,
            int iterationCounter,
            LedColorTempControlledEffectParameters tempFxParams,
            ref Color resultColor,
            ref bool isFirstFrame)
        {
            if (model.IsAnimationEnabled)
            {
                return NextAnimatedIteration(
                    model,
                    iterationCounter,
                    tempFxParams,
                    ref resultColor,
                    ref isFirstFrame);
            }

            return NextStaticIteration(model, ref resultColor, ref isFirstFrame);
        }

        public static bool NextAnimatedIteration(
            CoolitLedColorSensorViewModel model,
            int iterationCounter,
            LedColorTempControlledEffectParameters tempFxParams,
            ref Color resultColor,
            ref bool isFirstFrame)
        {
            Color currentColor = resultColor;

            // In static mode the main LED colour is used even while animation is enabled, so the
            // fade parameters do not apply.
            if (model.Mode == CoolitLedMode.Static)
            {
                RgbColor tColor = model.MainLed;

                resultColor = Color.FromRgb(tColor.Red, tColor.Green, tColor.Blue);
            }
            else
            {
                if (tempFxParams != null)
                {
                    // Progress is counted in tenths from StartFrameIndex. With StartFrameIndex 40,
                    // frame 45 gives 0.5, and frame 50 or later is clamped to 1, so the fade lasts
                    // ten frames.
                    double state = (iterationCounter - tempFxParams.StartFrameIndex)/10d;
                    state = state > 1d ? 1d : state;

                    RgbColor startColor = tempFxParams.StartColor;
                    RgbColor endColor = tempFxParams.EndColor;

                    // Convert temperature controlled color
                    var tColor1 = Color.FromRgb(startColor.Red, startColor.Green, startColor.Blue);
                    var tColor2 = Color.FromRgb(endColor.Red, endColor.Green, endColor.Blue);

                    // The end colour is passed first and the start colour second, with the clamped
                    // progress as the third argument.
                    resultColor = LedExtensions.Blend(tColor2, tColor1, state);
                }
                else
                {
                    // Convert actual color
                    resultColor = Color.FromRgb(
                        model.Value.Red,
                        model.Value.Green,
                        model.Value.Blue);
                }
            }

            // First frame is always rendered,
            // later frames only if the color has changed
            return isFirstFrame ? true : !currentColor.Equals(resultColor);
        }

        /// <summary>
        /// Used whenever animation is off: it always takes the main LED colour and ignores the
        /// mode, the frame index and any fade parameters.
        /// </summary>
        public static bool NextStaticIteration(
            CoolitLedColorSensorViewModel model,
            ref Color resultColor,
            ref bool isFirstFrame)
        {
            Color currentColor = resultColor;
            RgbColor tColor = model.MainLed;

            resultColor = Color.FromRgb(tColor.Red, tColor.Green, tColor.Blue);

            // First frame is always rendered,
            // later frames only if the color has changed
            return isFirstFrame ? true : !currentColor.Equals(resultColor);
        }
    }
}
