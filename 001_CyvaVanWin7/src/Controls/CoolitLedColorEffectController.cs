/*
 * Chooses the colour a Coolit LED preview shows on a given frame. NextIteration picks the source:
 * the alert colour while an alert is active, the animated colour when animation is enabled,
 * otherwise the main LED colour. Each path overwrites resultColor in place. It returns true on the
 * first frame or when the colour differs from the one passed in, and the caller uses that to
 * decide whether to redraw.
 */
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;

namespace CyvaVan.Win7.Controls
{
	public class CoolitLedColorEffectController
	{
		public static bool NextIteration(CoolitLedColorSensorViewModel model, int iterationCounter,
  LedColorTempControlledEffectParameters tempFxParams,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			switch (model.IsAlertStateEnabled)
			{
				case true:
					return NextStaticIteration(model.AlertStateColor,
					  ref resultColor, ref isFirstFrame);
				case false when model.IsAnimationEnabled:
					return NextAnimatedIteration(model, iterationCounter,
					  tempFxParams, ref resultColor, ref isFirstFrame);
				default:
					return NextStaticIteration(model.MainLed, ref resultColor,
					  ref isFirstFrame);
			}
		}

		public static bool NextAnimatedIteration(CoolitLedColorSensorViewModel model,
		  int iterationCounter, LedColorTempControlledEffectParameters tempFxParams,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			var currentColor = resultColor;
			switch (model.Mode)
			{
				case CyvaVan.Common.Shared.Settings.CoolitLedMode.Static:
					var col = model.MainLed;
					resultColor =
					  System.Windows.Media.Color.FromRgb(col.Red, col.Green, col.Blue);
					break;
				default:
					switch (tempFxParams)
					{
						case not null:
							// Progress of the temperature effect, reaching 1 ten frames after
							// StartFrameIndex and capped there; e.g. frame 105 with
							// StartFrameIndex 100 gives 0.5, which weights the blend of EndColor
							// and StartColor below.
							var colorFrame = (iterationCounter -
							  tempFxParams.StartFrameIndex) / 10.0;
							colorFrame = colorFrame > 1.0 ? 1.0 : colorFrame;
							resultColor = LedExtensions.Blend(
							  System.Windows.Media.Color.FromRgb(tempFxParams.EndColor.Red,
								tempFxParams.EndColor.Green, tempFxParams.EndColor.Blue),
							  System.Windows.Media.Color.FromRgb(tempFxParams.StartColor.Red,
								tempFxParams.StartColor.Green, tempFxParams.StartColor.Blue),
							  colorFrame / 1.0
							);
							break;
						default:
							// Without temperature parameters the view model's Value colour is
							// shown as it is.
							resultColor = System.Windows.Media.Color.FromRgb(
							  model.Value.Red, model.Value.Green, model.Value.Blue);
							break;
					}

					break;
			}

			var isUpdateRequired = isFirstFrame || !currentColor.Equals(resultColor);
			return isUpdateRequired;
		}

		public static bool NextStaticIteration(CyvaVan.Common.Shared.Settings.RgbColor sourceColor,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			var currentColor = resultColor;
			resultColor = System.Windows.Media.Color.FromRgb(
			  sourceColor.Red, sourceColor.Green, sourceColor.Blue);
			var isUpdateRequired = isFirstFrame || !currentColor.Equals(resultColor);
			return isUpdateRequired;
		}
	}
}
