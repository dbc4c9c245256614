/*
 * Computes the colour of a multi-colour DRAM LED preview for a frame. An active alert colour comes
 * first, then the animated modes when animation is enabled, else the main LED colour. Pulse mode
 * steps through the configured colours, fading each against the off colour. ColorShift and
 * RainbowMorph cross-fade between two palette colours picked at different phase delays. All modes
 * add the base class group offset and use the same change test to decide on a redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;

namespace CyvaVan.Win7.Controls
{
	public class DramLedRgbColorEffectController : DramBaseLedEffectController
	{
		public static bool NextIteration(DramLedRgbColorSensorViewModel model,
		  int iterationCounter, LedColorTempControlledEffectParameters tempFxParams,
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

		public static bool NextAnimatedIteration(DramLedRgbColorSensorViewModel model,
		  int iterationCounter, LedColorTempControlledEffectParameters tempFxParams,
		  ref System.Windows.Media.Color resultColor, ref bool isFirstFrame)
		{
			var currentColor = resultColor;
			switch (model.Mode)
			{
				case DramLedRgbMode.Static:
					var col = model.MainLed;
					resultColor =
					  System.Windows.Media.Color.FromRgb(col.Red, col.Green, col.Blue);

					break;
				case DramLedRgbMode.Pulse:
					var settings = model.CurrentLedSettings;
					if (settings != null)
					{
						var numberOfCycles = GetColorCycles(settings);
						var numberOfFrames =
						  numberOfCycles * settings.NumberOfColors;
						var groupOffset = GetGroupOffset(model, settings);
						var i = iterationCounter + groupOffset;

						var timing = DramTimingsHelper.GetRgbLedTiming(settings.Mode,
						  (byte)settings.Speed, (byte)settings.Speed,
						  DramLedUpdateFrequency.Regular);

						var delay = (int)(timing * 0.6667) / 100;
						// Each colour holds numberOfCycles frames, shifted by two thirds of the
						// timing in frames; e.g. timing 3000 and 3 colours give cycles 30, frames
						// 90, delay (int)2000.1 / 100 = 20, so i = 50 gives (70 % 90) / 30 = 2,
						// Colors[2].
						var index = (i + delay) % numberOfFrames / numberOfCycles;

						// A negative i gives a negative index, which is skipped, keeping the
						// previous colour.
						if (index >= 0 && index < settings.NumberOfColors)
						{
							var temp = settings.Colors[index];
							var blendFactor =
							  Pulse(i / (double)numberOfCycles, settings.Speed);
							resultColor = LedExtensions.Blend(
							  Color.FromRgb(temp.Red, temp.Green, temp.Blue),
							  LedExtensions.DEFAULT_OFF_COLOR, blendFactor);
						}
					}

					break;
				case DramLedRgbMode.ColorShift:
				case DramLedRgbMode.RainbowMorph:
				{
					var settings3 = model.CurrentLedSettings;
					List<RgbColor> pallet;
					int palletColorsCount;
					if (model.Mode == DramLedRgbMode.RainbowMorph)
					{
						// RainbowMorph always uses seven rainbow colours; ColorShift uses the
						// configured colours and count.
						pallet = DramLedRgbSyncSetSettings.CreateRainbowColors();
						palletColorsCount = 7;
					}
					else
					{
						pallet = settings3.Colors;
						palletColorsCount = settings3.NumberOfColors;
					}

					var numberOfCycles = GetColorCycles(settings3);
					// Each palette step lasts two pulse cycles, and the phase delays below use
					// doubled timing to match.
					var colorDuration = numberOfCycles * 2;
					var numberOfFrames = colorDuration * palletColorsCount;

					var groupOffset = GetGroupOffset(model, settings3);
					var i = iterationCounter + groupOffset;

					var timing = DramTimingsHelper.GetRgbLedTiming(settings3.Mode,
					  (byte)settings3.Speed, (byte)settings3.Speed,
					  DramLedUpdateFrequency.Regular) * 2;
					var delay1 = (int)(timing * 0.6667) / 100;
					var index1 = (i + delay1) % numberOfFrames / colorDuration;

					// colorA and colorB are read at different phase delays (0.6667 and 0.1124 of
					// the doubled timing, in frames), so they move to their next colour at
					// different frames.
					var color1 = GetOddRgbColor(pallet, palletColorsCount, index1,
					  LedExtensions.DEFAULT_OFF_RGB_COLOR);
					var colorA = Color.FromRgb(color1.Red, color1.Green, color1.Blue);

					delay1 = (int)(timing * 0.1124) / 100;
					var index2 = (i + delay1) % numberOfFrames / colorDuration;

					var color2 = GetEvenRgbColor(pallet, palletColorsCount, index2,
					  LedExtensions.DEFAULT_OFF_RGB_COLOR);
					var colorB = Color.FromRgb(color2.Red, color2.Green, color2.Blue);

					// The pulse table's value weights the blend between colorA and colorB.
					var blendFactor1 = Pulse(i / (double)colorDuration,
					  settings3.Speed);
					resultColor = LedExtensions.Blend(colorA, colorB, blendFactor1);

					break;
				}
			}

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

		private static RgbColor GetOddRgbColor(List<RgbColor> colors,
		  int numberOfColors, int id, RgbColor defaultValue)
		{
			var returnValue = defaultValue;
			// Picks palette slots 0, 2, 4 and so on, wrapping by the count; e.g. 7 colours and id
			// 4 give 8 % 7 = 1. A negative id leaves a negative remainder and the default colour.
			var colorIndex = id * 2 % numberOfColors;
			if (colorIndex >= 0 && colorIndex < numberOfColors)
				returnValue = colors[colorIndex];
			return returnValue;
		}

		private static RgbColor GetEvenRgbColor(List<RgbColor> colors,
		  int numberOfColors, int id, RgbColor defaultValue)
		{
			var returnValue = defaultValue;
			// Picks palette slots 1, 3, 5 and so on, wrapping by the count; e.g. 7 colours and id
			// 4 give 9 % 7 = 2.
			var colorIndex = (id * 2 + 1) % numberOfColors;
			if (colorIndex >= 0 && colorIndex < numberOfColors)
				returnValue = colors[colorIndex];
			return returnValue;
		}

		private static int GetColorCycles(DramLedRgbSyncSetSettings settings)
		{
			var timing = DramTimingsHelper.GetRgbLedTiming(settings.Mode,
			  (byte)settings.Speed, (byte)settings.Speed,
			  DramLedUpdateFrequency.Regular);
			// Integer division by 100 gives frames per cycle.
			return timing / 100;
		}

		public static double Pulse(double progress, int speed)
		{
			if (speed <= 0)
				return 0;
			// Full at 0, down to off by 0.3333, off until 0.5543, back to full by 0.8876, then
			// held.
			var x = new[] { 0.0, 0.3333, 0.5543, 0.8876, 1.0 };
			var y = new[] { 1.0, 0.0, 0.0, 1.0, 1.0 };
			return TableLinearInterpolator.Interpolate(progress, x, y);
		}
	}
}
