/*
 * Chooses the LED color for a frame from the sensor view model and reports whether it differs from
 * the color drawn last. NextIteration picks the source color in priority order: alert state, then
 * animation mode, then the main LED color. NextStaticIteration converts that color and compares it
 * with the previous one.
 */
using System.Windows.Media;

using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;

using Color = System.Windows.Media.Color;

namespace CyvaVan.Win7.Controls
{
    public class AsetekLedColorEffectController
    {
        public static bool NextIteration(
            AsetekLedColorSensorViewModel model,
            int iterationCounter,
            LedColorTempControlledEffectParameters tempFxParams,
            ref Color resultColor,
            ref bool isFirstFrame)
        {
            // An active alert overrides every other mode.
            if (model.IsAlertStateEnabled)
            {
                return NextStaticIteration(model.AlertStateColor, ref resultColor, ref isFirstFrame);
            }

            if (model.IsAnimationEnabled)
            {
                if (model.IsLightEnable)
                {
                    // With animation on and the light enabled, the live Value is used, falling
                    // back to MainLed when Value is empty. With the light disabled, the off color
                    // is used.
                    RgbColor actualColor = model.Value.IsEmpty ? model.MainLed : model.Value;
                    return NextStaticIteration(actualColor, ref resultColor, ref isFirstFrame);
                }

                return NextStaticIteration(LedExtensions.DEFAULT_OFF_RGB_COLOR, ref resultColor, ref isFirstFrame);
            }

            return NextStaticIteration(model.MainLed, ref resultColor, ref isFirstFrame);
        }

        public static bool NextStaticIteration(RgbColor sourceColor, ref Color resultColor, ref bool isFirstFrame)
        {
            Color previousColor = resultColor;
            resultColor = Color.FromRgb(sourceColor.Red, sourceColor.Green, sourceColor.Blue);

            // Example: a previous color of (0,0,0) and a new color of (255,0,0) gives true.
            // Identical colors give false unless this is the first frame.
            return isFirstFrame || !previousColor.Equals(resultColor);
        }
    }
}
