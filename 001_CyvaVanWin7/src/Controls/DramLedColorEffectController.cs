/*
 * Computes the colour of a single-colour DRAM LED preview for a frame. With animation disabled it
 * shows fixed milk-white. Otherwise, Static mode shows milk-white dimmed by brightness, and Pulse
 * mode fades milk-white against the off colour along a table scaled to the device's speed timing.
 * resultColor is updated in place, and true is returned on the first frame or when the colour
 * changes.
 */
using System.Windows.Media;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;

namespace CyvaVan.Win7.Controls
{
	public class DramLedColorEffectController : DramBaseLedEffectController
	{
		public static readonly Color MILK_WHITE_COLOR =
		  Color.FromRgb(0xfe, 0xfc, 0xff);

		public static readonly RgbColor MILK_WHITE_RGB_COLOR =
		  new RgbColor(MILK_WHITE_COLOR.R, MILK_WHITE_COLOR.G,
			MILK_WHITE_COLOR.B);

		public static bool NextIteration(DramLedColorSensorViewModel model,
		  int iterationCounter, LedColorTempControlledEffectParameters tempFxParams,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			switch (model.IsAnimationEnabled)
			{
				case true:
					return NextAnimatedIteration(model, iterationCounter,
					  tempFxParams, ref resultColor, ref isFirstFrame);
				default:
					return NextStaticIteration(MILK_WHITE_RGB_COLOR, ref resultColor,
					  ref isFirstFrame);
			}
		}

		public static bool NextAnimatedIteration(DramLedColorSensorViewModel model,
		  int iterationCounter, LedColorTempControlledEffectParameters tempFxParams,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			var currentColor = resultColor;
			switch (model.Mode)
			{
				case DramLedMode.Static:
					resultColor = MILK_WHITE_COLOR;

					var ledSettings = model.CurrentLedSettings;
					// Dimming applies only below 100; e.g. Brightness 40 blends with the off
					// colour at weight 0.4.
					if (ledSettings is { Brightness: < 100 })
					{
						var brightness = ledSettings.Brightness / 100.0;
						resultColor = LedExtensions.Blend(resultColor,
						  LedExtensions.DEFAULT_OFF_COLOR, brightness);
					}

					break;
				case DramLedMode.Pulse:
					var settings = model.CurrentLedSettings;
					if (settings != null)
					{
						// Speed 0 shows steady milk-white with no pulse.
						if (settings.Speed == 0)
						{
							resultColor = MILK_WHITE_COLOR;
						}
						else
						{
							var numberOfCycles = GetColorCycles(settings);
							var groupOffset = GetGroupOffset(model, settings);
							var i = iterationCounter + groupOffset;
							var blendFactor =
							  Pulse(i / (double)numberOfCycles, settings.Speed);
							resultColor = LedExtensions.Blend(
							  MILK_WHITE_COLOR, LedExtensions.DEFAULT_OFF_COLOR,
							  blendFactor);
						}
					}

					break;
			}

			// Other modes, or Pulse without settings, leave the colour unchanged, so only the
			// first frame redraws.
			var isUpdateRequired = isFirstFrame || !currentColor.Equals(resultColor);
			return isUpdateRequired;
		}

		public static bool NextStaticIteration(RgbColor sourceColor,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			var currentColor = resultColor;
			resultColor = System.Windows.Media.Color.FromRgb(
			  sourceColor.Red, sourceColor.Green, sourceColor.Blue);
			var isUpdateRequired = isFirstFrame || !currentColor.Equals(resultColor);
			return isUpdateRequired;
		}

		private static int GetColorCycles(DramLedSyncSetSettings settings)
		{
			var timing = DramTimingsHelper.GetSingleColorLedTiming(settings.Mode,
			  (byte)settings.Speed, (byte)settings.Speed);
			// Integer division by 100 turns the timing into frames per cycle; e.g. 2550 gives 25.
			return timing / 100;
		}

		public static double Pulse(double progress, int speed)
		{
			if (speed <= 0)
				return 0;
			// Piecewise-linear level over one cycle: full until 0.05, down to off by 0.3333, off
			// until 0.6667, back to full by 0.95.
			var x = new[] { 0.0, 0.05, 0.3333, 0.6667, 0.95, 1.0 };
			var y = new[] { 1.0, 1.0, 0.0, 0.0, 1.0, 1.0 };
			return TableLinearInterpolator.Interpolate(progress, x, y);
		}
	}
}
