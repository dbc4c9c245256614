/*
 * Chooses which effects a group of LEDs may be offered. GetModes builds the list from the strip's
 * mode and the device protocol: a base set, a newer set for protocols at or above PWM, and extras
 * that depend on the strip mode. IsChannelMode tells whether an effect spans the whole channel.
 * GetAllModes lists every enum value once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// The effects a group of LEDs can play on each kind of strip.
    /// </summary>
    public static class LedStripGroupModeProvider
    {
        /// <summary>
        /// Offered for any connected strip, and alone by GetJotunSpecialModes.
        /// </summary>
        private static readonly LedStripGroupMode[] BasicModes =
        {
            LedStripGroupMode.RainbowWave, LedStripGroupMode.ColorShift, LedStripGroupMode.ColorPulse, LedStripGroupMode.ColorWave,
            LedStripGroupMode.Static, LedStripGroupMode.Temperature, LedStripGroupMode.Visor, LedStripGroupMode.Marquee,
            LedStripGroupMode.Strobing, LedStripGroupMode.Sequential, LedStripGroupMode.Rainbow,
        };

        private static readonly LedStripGroupMode[] NewerModes =
        {
            LedStripGroupMode.Arc, LedStripGroupMode.Heartbeat, LedStripGroupMode.Pong, LedStripGroupMode.ColorWarp, LedStripGroupMode.SpiralRainbow,
        };

        /// <summary>
        /// Effects that run across the whole channel, so all its groups play them together.
        /// </summary>
        private static readonly LedStripGroupMode[] ChannelModes =
        {
            LedStripGroupMode.RainbowWave, LedStripGroupMode.ColorWave, LedStripGroupMode.Visor, LedStripGroupMode.Marquee,
            LedStripGroupMode.Sequential, LedStripGroupMode.ColorWaveSequential, LedStripGroupMode.RainbowWaveSequential,
            LedStripGroupMode.SpiralRainbow, LedStripGroupMode.Tunnel, LedStripGroupMode.Bar, LedStripGroupMode.Window, LedStripGroupMode.Horizontal50,
        };

        public static List<LedStripGroupMode> GetAllModes()
        {
            // Distinct keeps each numeric value once, even if several enum names share it.
            return Enum.GetValues(typeof(LedStripGroupMode)).Cast<LedStripGroupMode>().Distinct().ToList();
        }

        public static List<LedStripGroupMode> GetJotunSpecialModes()
        {
            return BasicModes.ToList();
        }

        /// <summary>
        /// Nothing for a channel with nothing connected; newer devices offer more effects.
        /// </summary>
        public static List<LedStripGroupMode> GetModes(LedStripMode stripMode, ProDeviceProtocol protocol)
        {
            var modes = new List<LedStripGroupMode>();
            if (stripMode != LedStripMode.Disconnected)
            {
                modes.AddRange(BasicModes);
                // Relies on the numeric order of the protocol enum: PWM and every later value get
                // the newer effects.
                if (protocol >= ProDeviceProtocol.PWM)
                {
                    modes.AddRange(NewerModes);
                }

                // Example: a Graphic strip on a PWM device gets the 11 basic effects, the 5 newer
                // ones and Axis, 17 in all.
                if (stripMode == LedStripMode.Graphic)
                {
                    modes.Add(LedStripGroupMode.Axis);
                }
                else if (stripMode == LedStripMode.Inline)
                {
                    modes.Add(LedStripGroupMode.VerticalClock);
                }
                else if (stripMode == LedStripMode.DramRGBPro)
                {
                    // These four also appear in ChannelModes, so each of them is played across the
                    // whole channel.
                    modes.AddRange(new[] { LedStripGroupMode.Tunnel, LedStripGroupMode.Bar, LedStripGroupMode.Window, LedStripGroupMode.Horizontal50 });
                }
            }

            return modes;
        }

        public static bool IsChannelMode(this LedStripGroupMode mode)
        {
            // A linear search of the twelve-item array; any effect not in it gives false.
            return ChannelModes.Contains(mode);
        }
    }
}
