using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.Sensors;
using System;
using System.Windows.Media;

namespace CyvaVan.Win7.Controls.LedStripControl
{
    /// <summary>
    /// A class used to generate color values based on given device and FR state.
    /// </summary>
    public class AsetekLedColorEffectController
    {
        #region Methods

        /// <summary>
        /// Nexts the iteration.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="iterationCounter">The iteration counter.</param>
        /// <param name="tempFxParams">The temporary functional parameters.</param>
        /// <param name="resultColor">Target ref color of device.</param>
        /// <param name="isFirstFrame">if set to <c>true</c> [is first frame].</param>
        /// <returns>True value  - algorithm should generate a new image, False - if the new image is no need</returns>
        public static bool NextIteration(AsetekLedColorSensorViewModel model, int iterationCounter, LedColorTempControlledEffectParameters tempFxParams, ref Color resultColor, ref bool isFirstFrame)
        {
            // Priority Alert FR State -> FR State -> Source Sensor -> Default

            // Alert Notify Enabled
            if (model.IsAlertStateEnabled)
            {
                // An enabled alert overrides every other source, including lighting being switched
                // off.
                return NextStaticIteration(model.AlertStateColor, ref resultColor, ref isFirstFrame);
            }

            // Source Sensor Enabled
            if (model.IsAnimationEnabled)
            {
                // Lighting off only forces the off color while animation is enabled; otherwise
                // MainLed is shown regardless.
                if (model.IsLightEnable)
                {
                    // Source sensor animation Enabled
                    var sourceColor = !model.Value.IsEmpty ? model.Value : model.MainLed;
                    // An empty sensor value falls back to MainLed rather than drawing an empty
                    // color.
                    return NextStaticIteration(sourceColor, ref resultColor, ref isFirstFrame);
                }
                else
                {
                    // Set off this device
                    return NextStaticIteration(LedExtensions.DEFAULT_OFF_RGB_COLOR, ref resultColor, ref isFirstFrame);
                }
            }

            // FR Always Enabled
            return NextStaticIteration(model.MainLed, ref resultColor, ref isFirstFrame);
        }

        /// <summary>
        /// Nexts the static iteration.
        /// </summary>
        /// <param name="sourceColor">Target source color of device.</param>
        /// <param name="resultColor">Target ref color of device.</param>
        /// <param name="isFirstFrame">if set to <c>true</c> [is first frame].</param>
        /// <returns>True value  - algorithm should generate a new image, False - if the new image is no need</returns>
        public static bool NextStaticIteration(RgbColor sourceColor, ref Color resultColor, ref bool isFirstFrame)
        {
            // Kept to detect a change, because resultColor is overwritten before the comparison.
            Color resultColorOld = resultColor;

            // Alpha is always opaque here, so a change in source alpha never triggers a redraw.
            resultColor = Color.FromRgb(sourceColor.Red, sourceColor.Green, sourceColor.Blue);

            // The first frame always redraws, even if the color matches what the field already
            // held, since no image may exist yet.
            return isFirstFrame ? true : !resultColorOld.Equals(resultColor);
        }
        #endregion
    }
}
