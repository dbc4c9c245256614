/*
 * Turns the settings of one LED strip group into the per-frame colors of its LEDs, filling the
 * caller's color array in place and returning whether the frame should be treated as changed.
 * NextIteration picks one of three paths: alert state, animated effect or static preview. Animated
 * effects derive their position from the caller's frame counter and a cycle length scaled by
 * SpeedUp, then shape it with Rainbow or a key/value table (Wave, Pulse, Shift, Visor). Several
 * effects write back into the group model by generating new random colors at fixed points in the
 * cycle, so the model is shared, mutable state across frames and across sibling groups.
 */
using System;
using System.Linq;
using System.Windows.Media;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.Utils;
using CyvaVan.Win7.Controls.Helpers;

namespace CyvaVan.Win7.Controls
{
    public class LedStripEffectController
    {		
		/// <summary>
		/// Alert state takes priority over every effect; otherwise the animated path runs only when
		/// the group has animation enabled and the caller has not asked for a static frame.
		/// </summary>
		public static bool NextIteration(LedStripGroupViewModel model, int iterationCounter, Color[] colors, LedColorTempControlledEffectParameters tempFxParams, ref bool isFirstFrame, bool isStatic)
		{			
			if ((model as AlertStateNotifiableSensorViewModel<LedStripGroup>).IsAlertStateEnabled)
			{
				return NextAlertStateIteration(model, colors, ref isFirstFrame);
			}

			return model.IsAnimationEnabled && !isStatic
				? NextAnimatedIteration(model, iterationCounter, colors, tempFxParams, ref isFirstFrame)
				: NextStaticIteration(model, colors, ref isFirstFrame);
		}

        /// <summary>
        /// Returns true when the frame should be sent. ColorBlend and TempControlled report a
        /// change only on the first frame or when the first LED's color differs from before; every
        /// other listed mode always reports true. Modes not listed here, such as HDColorMarquee or
        /// RainbowMarquee, leave the colors untouched and return false.
        /// </summary>
        public static bool NextAnimatedIteration(LedStripGroupViewModel source, int iterationCounter, Color[] colors, LedColorTempControlledEffectParameters tempFxParams, ref bool isFirstFrame)
	    {
		    var result = false;
		    if (colors != null && colors.Length > 0)
		    {
			    var currentColor = colors[0];
			    // For grouped Jotun or Crystal rainbow groups this may return the first group of
			    // the parent, so the effect settings below are read from that group instead of the
			    // caller's.
			    var model = GetTheSameOrLinkedModel(source);
			    switch (model.DialogLedStripGroupMode)
			    {
				    case LedStripGroupMode.ColorBlend:
					    colors.Colorize(model.DialogLedStripColorFirst);
					    result = !isFirstFrame ? !currentColor.Equals(colors[0]) : true;
					    break;

				    case LedStripGroupMode.TempControlled:
						FillTemperatureColors(model, iterationCounter, colors, tempFxParams);
					    result = !isFirstFrame ? !currentColor.Equals(colors[0]) : true;
					    break;

                    case LedStripGroupMode.ColorShift:
						FillColorShiftColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.ColorPulse:
						FillColorPulseColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.ColorWave:
                    case LedStripGroupMode.Wings:
						FillColorWaveColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.Rainbow:
                    case LedStripGroupMode.RainbowWave:
						FillRainbowWaveColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.RainbowFull:
						FillRainbowColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.ColorMarquee:
						FillMarqueeColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.ColorStrobing:
						FillStrobingColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.Visor:
						FillVisorColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.Sequential:
						FillSequentialColors(model, iterationCounter, colors);
					    result = true;
					    break;

                    case LedStripGroupMode.DPRulesColorFilter:
						colors.Colorize(model.DialogLedStripColorFirst);
					    result = true;
					    break;

                    case LedStripGroupMode.DPRulesTempControlled:
						colors.Colorize(model.DialogLedStripColorFirst);
					    result = true;
					    break;

				    case LedStripGroupMode.DPRulesRPMControlled:
						colors.Colorize(model.DialogLedStripColorFirst);
					    result = true;
					    break;
			    }
		    }
			
		    return result;
	    }        

        public static bool NextStaticIteration(LedStripGroupViewModel model, Color[] colors, ref bool isFirstFrame)
	    {
		    var result = false;


			if (colors != null && colors.Length > 0)
		    {
                // The color before filling is sampled from three points of the strip rather than
                // only the first LED, so effects that vary along the strip are compared fairly.
                var currentColor = GetMiddleWeightedColor(colors);
			    switch (model.DialogLedStripGroupMode)
			    {
				    case LedStripGroupMode.ColorBlend:	
				    case LedStripGroupMode.TempControlled:
                        colors.Colorize(model.DialogLedStripColorFirst);
                        result = isFirstFrame || !currentColor.Equals(colors[0]);
					    break;

                    case LedStripGroupMode.ColorShift:    
				    case LedStripGroupMode.ColorPulse:
				    case LedStripGroupMode.ColorWave:
				    case LedStripGroupMode.Wings:
				    case LedStripGroupMode.Visor:
				    case LedStripGroupMode.ColorStrobing:
				    case LedStripGroupMode.DPRulesColorFilter:
				    case LedStripGroupMode.DPRulesTempControlled:
				    case LedStripGroupMode.DPRulesRPMControlled:
						FillActualEffectStaticColors(model, colors);
                        result = isFirstFrame || !currentColor.Equals(colors[0]);
					    break;

				    case LedStripGroupMode.ColorMarquee:
						// Marquee decides for itself whether to repaint, so its result replaces
						// the usual comparison.
						result = FillMarqueeStaticColors(model, colors, isFirstFrame);
					    break;
                    
				    case LedStripGroupMode.Sequential:
				    case LedStripGroupMode.HDColorMarquee:
						// Sequential and HDColorMarquee take their static color from the channel's
						// root group, so every group on the channel shows the same color.
						FillActualEffectStaticColors(GetChannelRootModel(model), colors);
                        result = isFirstFrame || !currentColor.Equals(colors[0]);
					    break;

                    case LedStripGroupMode.Rainbow:    
				    case LedStripGroupMode.RainbowWave:    
				    case LedStripGroupMode.RainbowFull:
				    case LedStripGroupMode.RainbowMarquee:
						FillRainbowStaticColors(colors);
                        // Rainbow LEDs differ along the strip, so the before and after values are
                        // both sampled with GetMiddleWeightedColor instead of comparing against
                        // the first LED alone.
                        result = isFirstFrame || !currentColor.Equals(GetMiddleWeightedColor(colors));
					    break;
			    }
		    }
            return result;
	    }

        public static bool NextAlertStateIteration(LedStripGroupViewModel model, Color[] colors, ref bool isFirstFrame)
	    {
		    var result = false;
		    if (colors != null && colors.Length > 0)
		    {
			    var currentColor = GetMiddleWeightedColor(colors);
				colors.Colorize((model as AlertStateNotifiableSensorViewModel<LedStripGroup>).AlertStateColor);
			    result = !isFirstFrame ? !currentColor.Equals(colors[0]) : true;
		    }
			
		    return result;
	    }

	    /// <summary>
	    /// Without parameters the group's first dialog color is used. Otherwise the blend factor
	    /// climbs by 0.1 per frame after StartFrameIndex and is held at 1, so the transition takes
	    /// 10 frames; for example StartFrameIndex 100 and frame 104 give 0.4.
	    /// </summary>
	    private static void FillTemperatureColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors, LedColorTempControlledEffectParameters tempFxParams)
	    {
		    if (tempFxParams != null)
		    {
				var percent = (iterationCounter - tempFxParams.StartFrameIndex) / 10d;
				percent = percent > 1 ? 1 : percent;

				var start = tempFxParams.StartColor;
				var end = tempFxParams.EndColor;

				var endColor = Color.FromRgb(start.Red, start.Green, start.Blue);
				var startColor = Color.FromRgb(end.Red, end.Green, end.Blue);
			    colors.Colorize(LedExtensions.Blend(startColor, endColor, percent));
		    }
			else
			{
			    colors.Colorize(model.DialogLedStripColorFirst);
		    }
	    }        

        /// <summary>
        /// One cycle is 25 frames, or 48 for Barbuda/Antigua devices with Protocol 3 or higher.
        /// Shift rises from 0 at the start to 1 at mid-cycle and falls back, so the strip blends
        /// toward the first color and back to the second.
        /// </summary>
        private static void FillColorShiftColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			var defaultCycle = 25;
			var isNewRomanModel = model.ParentDevice is BarbudaAntiguaLedDeviceViewModelBase && (int)(model.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase).Protocol >= 3;
			if (isNewRomanModel)
			{
				defaultCycle = 48;				
			}

			var cycle = SpeedUp(defaultCycle, model.DialogLedStripGroupSpeed);

		    var counter = iterationCounter % cycle;

		    // Each random color is replaced at the point where Shift leaves it at its weakest
		    // weight: the first color at mid-cycle (frame 12 of 25) and the second at frame 0.
		    if (counter == cycle / 2)
		    {
			    model.GenerateRandomColorFirst();
		    }
		    else if (counter == 0)
		    {
			    model.GenerateRandomColorSecond();
		    }

		    var actualEndColor = model.ActualColorFirst;
			var actualStartColor = model.ActualColorSecond;
		    var startColor = Color.FromRgb(actualEndColor.Red, actualEndColor.Green, actualEndColor.Blue);
			var endColor = Color.FromRgb(actualStartColor.Red, actualStartColor.Green, actualStartColor.Blue);

            double percent = Shift((double)counter / cycle);
            colors.Colorize(LedExtensions.Blend(endColor, startColor, percent));
	    }
        
        /// <summary>
        /// Pulse has a positive lobe peaking at a quarter of the cycle and a negative lobe at three
        /// quarters, with flat zero stretches between them. The sign chooses which random color is
        /// shown and the magnitude is its blend weight against the off color.
        /// </summary>
        private static void FillColorPulseColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			var defaultCycle = 75;
			var isNewRomanModel = model.ParentDevice is BarbudaAntiguaLedDeviceViewModelBase && (int)(model.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase).Protocol >= 3;
			if (isNewRomanModel)
			{
				defaultCycle = 145;
			}

			var cycle = SpeedUp(defaultCycle, model.DialogLedStripGroupSpeed);

		    var counter = iterationCounter % cycle;

		    // Mid-cycle lies inside the 0.4 to 0.6 zero stretch of Pulse, so the first color is
		    // replaced while neither lobe is being shown.
		    if (counter == cycle / 2)
		    {
			    model.GenerateRandomColorFirst();
		    }
		    else if (counter == 0)
		    {
			    model.GenerateRandomColorSecond();
		    }

				var actualEndColor = model.ActualColorFirst;
			var actualStartColor = model.ActualColorSecond;
		    var startColor = Color.FromRgb(actualEndColor.Red, actualEndColor.Green, actualEndColor.Blue);
			var endColor = Color.FromRgb(actualStartColor.Red, actualStartColor.Green, actualStartColor.Blue);

            double percent = Pulse((double)counter / cycle);
            if (percent > 0)
            {
                colors.Colorize(LedExtensions.Blend(startColor, LedExtensions.DEFAULT_OFF_COLOR, percent));
            }
            else
            {
				colors.Colorize(LedExtensions.Blend(endColor, LedExtensions.DEFAULT_OFF_COLOR, -percent));
			}
		}

        private static void FillColorWaveColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			var defaultCycle = 25;
			var isNewRomanModel = model.ParentDevice is BarbudaAntiguaLedDeviceViewModelBase && (int)(model.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase).Protocol >= 3;
			if (isNewRomanModel)
			{
				defaultCycle = 33;
			}

			// Wave uses its own speed factors: Slow multiplies the cycle by 2.4 or 4 and Fast
			// divides it by 1.555 or 2, depending on the device.
			var cycle = SpeedUp(defaultCycle, model.DialogLedStripGroupSpeed, isNewRomanModel ? 2.40 : 4, isNewRomanModel ? 1.555 : 2);

		    // BottomToTop counts the phase down from cycle - 1 to 0, which runs the wave in the
		    // other direction.
		    var counter = model.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop
				? (cycle - 1) - (iterationCounter % cycle)
				: (iterationCounter % cycle);

		    if (counter == cycle / 2)
		    {
			    model.GenerateRandomColorFirst();
		    }
		    else if (counter == 0)
		    {
			    model.GenerateRandomColorSecond();
		    }

			var actualEndColor = model.ActualColorFirst;
			var actualStartColor = model.ActualColorSecond;
			var startColor = Color.FromRgb(actualEndColor.Red, actualEndColor.Green, actualEndColor.Blue);
			var endColor = Color.FromRgb(actualStartColor.Red, actualStartColor.Green, actualStartColor.Blue);

			for (var i = 0; i < colors.Length; i++)
			{
				// Each LED is offset by up to half a cycle along the strip; with 10 LEDs, LED 5 is
				// a quarter of a cycle ahead of LED 0. Positive Wave values show the first color
				// and negative values show the second, as in Pulse.
				double percent = Wave((double)i / colors.Length / 2 + (double)counter / cycle);
				if (percent > 0)
				{
					colors[i] = LedExtensions.Blend(startColor, LedExtensions.DEFAULT_OFF_COLOR, percent);
				}
				else
				{
					colors[i] = LedExtensions.Blend(endColor, LedExtensions.DEFAULT_OFF_COLOR, -percent);
				}				
			}
		}

        private static void FillRainbowWaveColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			var defaultCycle = 12;
			var isNewRomanModel = model.ParentDevice is BarbudaAntiguaLedDeviceViewModelBase && (int)(model.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase).Protocol >= 3;
			if (isNewRomanModel)
			{
				defaultCycle = 20;
			}
			var cycle = SpeedUp(defaultCycle, model.DialogLedStripGroupSpeed, isNewRomanModel ? 5 : 4, isNewRomanModel ? 2 : 2);
		    // The reversed counter runs from cycle down to 1, not cycle - 1. A phase of 1 is the
		    // same as 0 because Rainbow only uses the fractional part of its input.
		    var counter = model.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop
				? cycle - (iterationCounter % cycle)
				: (iterationCounter % cycle);

		    for (var i = 0; i < colors.Length; i++)
		    {
			    // The strip spans one full hue circle, and the counter rotates it along the strip.
			    colors[i] = Rainbow((double)i / colors.Length + (double)counter / cycle);
		    }
	    }

        private static void FillRainbowColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			// The whole strip shows one hue that completes the circle once per cycle: 47 frames,
			// 91 when Slow (47 × 1.95 truncated) or 31 when Fast (47 / 1.47 truncated).
			var cycle = SpeedUp(47, model.DialogLedStripGroupSpeed, 1.95, 1.47);

		    var counter = iterationCounter % cycle;
            colors.Colorize(Rainbow((double)counter / cycle));
		}

        private static void FillMarqueeColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			var cycle = SpeedUp(6, model.DialogLedStripGroupSpeed, 2, 2);
		    var iteration = iterationCounter % cycle;
		    // The index steps through 0, 0, 1, 1, 2, 2 over the 6-frame normal cycle. Every third
		    // LED from that index is switched off, so the gaps march along the strip.
		    var index = (int)((double)iteration / cycle * 3);
            colors.Colorize(model.DialogLedStripColorFirst);
		    for (var i = index; i < colors.Length; i+=3)
		    {
			    colors[i] = LedExtensions.DEFAULT_OFF_COLOR;
		    }
	    }

        private static void FillStrobingColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
		    // Full strip mode uses a 12-frame base cycle, and other modes use 36.
		    var cycle = model.ParentViewModel.DialogLedStripMode == LedStripMode.Full
				? SpeedUp(12, model.DialogLedStripGroupSpeed, 1.6, 2)
					: SpeedUp(36, model.DialogLedStripGroupSpeed, 1.5, 2);

		    var counter = iterationCounter % cycle;
		    // The cycle is split into quarters: 0 shows the first random color, 2 the second, and
		    // 1 and 3 are off. With a 12-frame cycle, frames 0-2 are first, 3-5 off, 6-8 second
		    // and 9-11 off.
		    var iteration = (int)((double)counter / cycle * 4);

		    // Each color is regenerated while the other one is lit: the first at frame 6, when the
		    // second is shown, and the second at frame 0. Neither change appears mid-flash.
		    if (counter == cycle / 2)
		    {
			    model.GenerateRandomColorFirst();
		    }
		    else if (counter == 0)
		    {
			    model.GenerateRandomColorSecond();
		    }

		    colors.Colorize(iteration % 2 == 0 
				? iteration == 0 ? model.ActualColorFirst : model.ActualColorSecond 
				: LedExtensions.DEFAULT_OFF_RGB_COLOR);
	    }

        private static void FillVisorColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
			// The cycle scales with strip length; 10 LEDs give 25 frames before speed is applied.
			var cycle = SpeedUp((int)(colors.Length * 2.5), model.DialogLedStripGroupSpeed, 2, 2);
		    // back counts down from cycle - 1 to 0. With cycle 25, times runs from -1.92 to -0.96
		    // while back is between 24 and 12, then from 0.88 to 0 for back between 11 and 0. This
		    // sweeps the highlight across the strip in two passes.
		    var back = cycle - 1 - iterationCounter % cycle;
			var times = (double)back / cycle * 2 * (back >= cycle / 2 && back < cycle ? -1 : 1);

		    // The extra 5.5 in length and the 2.75 offset below keep the LED positions inside the
		    // table range; with 10 LEDs they span about 0.19 to 0.81 before the sweep offset is
		    // added.
		    var length = colors.Length - 1 + 5.5;

		    // Both colors are renewed together only at the end of the countdown.
		    if (back == 0)
		    {
			    model.GenerateRandomColorFirst();
			    model.GenerateRandomColorSecond();
		    }

			var actualEndColor = model.ActualColorFirst;
			var actualStartColor = model.ActualColorSecond;
		    var startColor = Color.FromRgb(actualEndColor.Red, actualEndColor.Green, actualEndColor.Blue);
			var endColor = Color.FromRgb(actualStartColor.Red, actualStartColor.Green, actualStartColor.Blue);
		    Color black = Color.FromRgb(0, 0, 0);

		    for (var i = 0; i < colors.Length; i++)
		    {
			    var shift = (i + 2.75)/length + times;

			    var op2 = VisorFirst(shift);
			    var op1 = VisorSecond(shift);
			    var percent = op2 + op1;
			    // VisorFirst peaks near 0.95 and VisorSecond near 0.05, so each color lights one
			    // end of the sweep. Their sum is capped at 1 before the result is blended against
			    // the off color.
			    colors[i] = LedExtensions.Blend(LedExtensions.Add(LedExtensions.Blend(endColor, black, op2), LedExtensions.Blend(startColor, black, op1)), LedExtensions.DEFAULT_OFF_COLOR, percent > 1 ? 1 : percent);
		    }
		}

        private static void FillSequentialColors(LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
		    // The first channel-mode group of the parent drives the timing, direction and colors
		    // of every group. Full strip mode uses the one-LED-per-group variant.
		    var rootModel = GetChannelRootModel(model);

		    if (rootModel.ParentViewModel.DialogLedStripMode == LedStripMode.Full)
		    {
			    FillSPSequentialColors(rootModel, model, iterationCounter, colors);
		    }
		    else
		    {
				FillHDSequentialColors(rootModel, model, iterationCounter, colors);
			}            
	    }

        private static void FillHDSequentialColors(LedStripGroupViewModel rootModel, LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
		    // ledStart is the total LED count of the channel, assuming every group has this
		    // group's length. forward adds a few frames at the end of each cycle in which the
		    // strip stays fully filled.
		    var ledStart = colors.Length * rootModel.ParentViewModel.DialogLedStripGroups.Count;
			var forward = SpeedUp(2, rootModel.DialogLedStripGroupSpeed, 2, 2);
			var cycle = SpeedUp(ledStart / 3, rootModel.DialogLedStripGroupSpeed, 2, 2) + forward;
		    var counter = rootModel.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop ? iterationCounter % cycle : (cycle - 1) - (iterationCounter % cycle);

		    // forwardCompletion is the number of LEDs already filled, counted across the whole
		    // channel. For example, 3 groups of 10 LEDs give ledStart 30 and a normal cycle of 10
		    // + 2; counter 5 fills 15 LEDs. Counters 10 and 11 fill all 30 or more.
		    int forwardCompletion = (int)((double)(ledStart * counter)/(cycle - forward));

		    // startLed turns this group's local LED index into a channel-wide position using its
		    // DialogIndex.
		    var startLed = colors.Length * model.DialogIndex;

		    GenerateRandomColors(rootModel, model, cycle, counter);
            Color colorFirst, colorSecond;
            GetSequentialColors(rootModel, out colorFirst, out colorSecond);

			for (var i =0; i< colors.Length; i++)
		    {
			    // LEDs before the fill front get the first color, and the rest get the second.
			    colors[i] = i + startLed < forwardCompletion ? colorFirst : colorSecond;
		    }
	    }

        private static void FillSPSequentialColors(LedStripGroupViewModel rootModel, LedStripGroupViewModel model, int iterationCounter, Color[] colors)
	    {
		    var ledStart = colors.Length * rootModel.ParentViewModel.DialogLedStripGroups.Count;
			var forward = SpeedUp(2, rootModel.DialogLedStripGroupSpeed, 2, 2);
			// Here each group is treated as a single LED (only colors[0] is written), and each LED
			// gets 12 frames of fill time. For example, 3 groups give ledStart 3 and a cycle of 12
			// + 2.
			var cycle = SpeedUp(12 * ledStart / 3, rootModel.DialogLedStripGroupSpeed, 2, 2) + forward;
		    var counter = rootModel.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop ? iterationCounter % cycle : (cycle - 1) - (iterationCounter % cycle);

		    int forwardCompletion = (int)((double) (ledStart*counter)/(cycle - forward));

		    var startLed = colors.Length * model.DialogIndex;

		    GenerateRandomColors(rootModel, model, cycle, counter);
            Color colorFirst, colorSecond;
            GetSequentialColors(rootModel, out colorFirst, out colorSecond);

		    double percent = 0;
		    if (startLed < forwardCompletion)
		    {
			    percent = 1;
		    }
		    else if (startLed == forwardCompletion)
		    {
			    var count = (cycle - forward) / ledStart;
			    percent = (double)(counter % count) / count;
		    }

		    colors[0] = LedExtensions.Blend(colorFirst, colorSecond, percent);
	    }

        /// <summary>
        /// Acts only for Random color type, and only when called for the root group itself, so a
        /// channel advances its colors once per cycle. This happens at the counter value where a
        /// new fill begins: the old first color becomes the second, and a new first color is drawn.
        /// </summary>
        private static void GenerateRandomColors(LedStripGroupViewModel rootModel, LedStripGroupViewModel model, int cycle, int pos)
	    {
			if (model.DialogLedStripColorType == LedStripColorType.Random)
		    {
				if (pos == (model.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop ? 0 : cycle - 1) && model.Equals(rootModel))
			    {
				    model.DialogRandomColorSecond = rootModel.ActualColorFirst;
				    model.GenerateRandomColorFirst();
			    }
		    }
	    }

        /// <summary>
        /// The second color is the off color unless the root uses Random colors and already holds a
        /// second random color. Direction swaps the two roles, so the fill pushes the new color in
        /// from the matching end.
        /// </summary>
        private static void GetSequentialColors(LedStripGroupViewModel rootModel, out Color colorFirst, out Color colorSecond)
	    {
		    var refColor = rootModel.ActualColorFirst;
		    var sampleColor = Color.FromRgb(refColor.Red, rootModel.ActualColorFirst.Green, rootModel.ActualColorFirst.Blue);
		    var samplColor2 = LedExtensions.DEFAULT_OFF_COLOR;

		    if (rootModel.DialogLedStripColorType == LedStripColorType.Random)
		    {
			    refColor = rootModel.DialogRandomColorSecond;
			    if (!refColor.Equals(RgbColor.Empty))
			    {
				    refColor = rootModel.DialogRandomColorSecond;
				    samplColor2 = Color.FromRgb(refColor.Red, rootModel.DialogRandomColorSecond.Green,
					    rootModel.DialogRandomColorSecond.Blue);
			    }
		    }

		    colorFirst = rootModel.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop ? sampleColor : samplColor2;
		    colorSecond = rootModel.DialogLedStripGroupDirection == LedStripGroupDirection.BottomToTop ? samplColor2 : sampleColor;
	    }

        private static LedStripGroupViewModel GetChannelRootModel(LedStripGroupViewModel model)
	    {
		    // Returns the first group whose mode is a channel mode, or the caller itself when none
		    // is found.
		    var result = model.ParentViewModel.DialogLedStripGroups.Where(p => p.DialogLedStripGroupMode.IsChannelMode()).Take(1).ToList();

		    if (!result.Any())
		    {
				return model;
		    }

		    return result[0];
	    }

        private static LedStripGroupViewModel GetTheSameOrLinkedModel(LedStripGroupViewModel model)
	    {
		    var result = model;
		    if (model is JotunLedStripGroupViewModel || model is CrystalLedStripGroupViewModel)
		    {
			    result = GetTheSameOrLinkedModel(model, result, model);
		    }

		    return result;
	    }

        /// <summary>
        /// A linked model is chosen only when the group is part of a group, is in Rainbow or
        /// RainbowFull mode, has a JotunLedStripSensorViewModel parent, and that parent's first
        /// group is also in a rainbow mode. In every other case the caller's model is kept.
        /// </summary>
        private static LedStripGroupViewModel GetTheSameOrLinkedModel(LedStripGroupViewModel model, LedStripGroupViewModel result, LedStripGroupViewModel group)
	    {
		    if (group != null && group.GroupType != LedStripGroupType.NonGroup)
		    {
				if (group.DialogLedStripGroupMode == LedStripGroupMode.Rainbow || group.DialogLedStripGroupMode == LedStripGroupMode.RainbowFull)
				{
					var parentModel = model.ParentViewModel as JotunLedStripSensorViewModel;
					if (parentModel != null && parentModel.DialogLedStripGroups.Count > 0)
					{
						var firstGroup = parentModel.DialogLedStripGroups[0];
						if (firstGroup.DialogLedStripGroupMode == LedStripGroupMode.Rainbow || firstGroup.DialogLedStripGroupMode == LedStripGroupMode.RainbowFull)
						{
							result = firstGroup;
						}
					}
				}
			}

		    return result;
	    }

        /// <summary>
        /// An empty first color is filled with a random one before use, so the static preview never
        /// shows an empty color.
        /// </summary>
        private static void FillActualEffectStaticColors(LedStripGroupViewModel model, Color[] colors)
	    {
		    if (model.ActualColorFirst.IsEmpty)
		    {
			    model.GenerateRandomColorFirst();
		    }

		    colors.Colorize(model.ActualColorFirst);
	    }

        private static void FillRainbowStaticColors(Color[] colors)
	    {
		    var offset = 2;
		    var cycle = 12;

		    // The phase is fixed at 10 of 12 (12 - 2), so the static rainbow is one frozen frame
		    // of the rainbow wave.
		    var counter = cycle - offset % cycle;

		    for (var i = 0; i < colors.Length; i++)
		    {
			    colors[i] = Rainbow((double)i / colors.Length + (double)counter / cycle);
		    }
	    }

        private static bool FillMarqueeStaticColors(LedStripGroupViewModel model, Color[] colors, bool isFirstFrame)
	    {
			var refColor = model.DialogLedStripColorFirst;
		    var color = Color.FromRgb(refColor.Red, model.DialogLedStripColorFirst.Green, model.DialogLedStripColorFirst.Blue);

		    // Only the first three LEDs are checked against the target color. The strip is
		    // repainted only on the first frame or when one of them differs, and that same flag is
		    // returned.
		    var result = isFirstFrame || !colors[0].Equals(color);
		    if (colors.Length >= 3)
		    {
			    result = result || !colors[1].Equals(color) || !colors[2].Equals(color);
		    }

		    if (result)
		    {
			    colors.Colorize(color);
		    }

		    return result;
	    }

        /// <summary>
        /// Callers only pass non-empty arrays. The first LED is blended 0.5 with the LED just
        /// before the middle, and that result is blended 0.5 with the last LED; with 2 LEDs the
        /// first step blends LED 0 with itself.
        /// </summary>
        private static Color GetMiddleWeightedColor(Color[] colors)
	    {
		    if (colors.Length == 1)
		    {
			    return colors[0];
		    }

			return LedExtensions.Blend(
				LedExtensions.Blend(colors[0], colors[colors.Length / 2 - 1], 0.5),
				colors[colors.Length - 1], 
				0.5);
	    }

        private static int SpeedUp(int defaultCycle, LedStripGroupSpeed speed)
		{            
            return SpeedUp(defaultCycle, speed, 4, 2);
		}

        /// <summary>
        /// Slow multiplies and Fast divides the cycle, truncating toward zero; other speeds leave
        /// it unchanged. With the default factors, 25 becomes 100 when Slow and 12 when Fast.
        /// </summary>
        private static int SpeedUp(int defaultCycle, LedStripGroupSpeed speed, double deceleratingFactor, double acceleratingFactor)
        {
            if (speed == LedStripGroupSpeed.Slow)
            {
                defaultCycle = (int) (defaultCycle * deceleratingFactor);
            }
			else if(speed == LedStripGroupSpeed.Fast)
			{
				defaultCycle = (int)(defaultCycle / acceleratingFactor);
			}

			return defaultCycle;
        }

        private static Color Rainbow(double progress)
		{
			// Math.Abs maps a negative remainder to a positive position, and the hue circle is
			// split into six 60-degree segments. For progress 0.25, div is 1.5, giving case 1 with
			// ascending 127 and descending 128, which yields (128, 255, 0).
			double div = (Math.Abs(progress % 1)) * 6;
			byte ascending = (byte)((div % 1) * 255);
			byte descending = (byte)(255 - ascending);

			switch ((int)div)
			{
				case 0:
					return Color.FromArgb(0xFF, 0xFF, ascending, 0x00);
				case 1:
					return Color.FromArgb(0xFF, descending, 0xFF, 0x00);
				case 2:
					return Color.FromArgb(0xFF, 0x00, 0xFF, ascending);
				case 3:
					return Color.FromArgb(0xFF, 0x00, descending, 0xFF);
				case 4:
					return Color.FromArgb(0xFF, ascending, 0x00, 0xFF);
				default: // case 5:
					return Color.FromArgb(0xFF, 0xFF, 0x00, descending);
			}
		}

        /// <summary>
        /// From 0.1 to 0.3 the value climbs to 1 and holds; from 0.6 to 0.8 it reaches -1 and
        /// holds; it is 0 at both ends and through the middle.
        /// </summary>
        private static double Wave(double progress)
	    {
			var keys = new double[]{ 0, 0.1, 0.2, 0.3, 0.4, 0.6, 0.7, 0.8, 0.9, 1.0 };
			var values = new double[] { 0, 0, 1, 1, 0, 0, -1, -1, 0, 0 };

			return TableLinearInterpolator.Interpolate(progress, keys, values);
		}

        private static double Pulse(double progress)
        {
            var keys = new double[] { 0, 0.1, 0.25, 0.4, 0.6, 0.75, 0.9, 1.0 };
            var values = new double[] { 0, 0, 1, 0, 0, -1, 0, 0 };

            return TableLinearInterpolator.Interpolate(progress, keys, values);
        }

        private static double Shift(double progress)
        {
            var keys = new double[] { 0, 0.5, 1.0 };
            var values = new double[] { 0, 1, 0 };

            return TableLinearInterpolator.Interpolate(progress, keys, values);
        }

        /// <summary>
        /// This curve is near 0 until 0.8 and peaks at 0.95; VisorSecond mirrors it at the low end
        /// with a peak at 0.05.
        /// </summary>
        private static double VisorFirst(double progress)
        {
            var keys = new double[] { 0, 0.8, 0.9, 0.95, 1.0 };
            var values = new double[] { 0, 0, 0.5, 1, 0.5 };

            return TableLinearInterpolator.Interpolate(progress, keys, values);
        }

        private static double VisorSecond(double progress)
        {
            var keys = new double[] { 0, 0.05, 0.1, 0.2, 1.0 };
            var values = new double[] { 0.5, 1, 0.5, 0, 0 };

            return TableLinearInterpolator.Interpolate(progress, keys, values);
        }
    }
}
