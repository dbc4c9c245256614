/*
 * Start stores a frame handler and sets the frame timer to fire at once and then every period.
 * Each tick increments a shared counter and builds one colour array per channel from the owner's
 * Led1 and Led2 dialog settings. Colours come from each group's mode and the frame number alone.
 * Stop halts only the frame timer. SetupTurnOffTimer arms a single delayed call to Stop, and
 * ReleaseTurnOffTimer disarms it. Timer callbacks run on thread-pool threads, and Dispose releases
 * both timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CyvaVan.Common.LedEffects.ProDevices;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.ViewModels.ProDevices
{
    /// <summary>
    /// Plays the effects being edited on a lighting device's preview, ten frames a second,
    /// without sending them to the device. After unsaved edits the preview turns itself off.
    /// </summary>
    public class ProDevicesUILedEffectController : IDisposable
    {
        /// <summary>
        /// Frame timer period in milliseconds.
        /// </summary>
        private const int FramePeriod = 100;
        private static readonly TimeSpan TurnOffDelay = TimeSpan.FromSeconds(30);

        private readonly BarbudaAntiguaLedDeviceViewModelBase owner;
        private readonly Timer frameTimer;
        private readonly Timer turnOffTimer;
        private Action<ProDeviceColorEffectFrame> onFrame;
        /// <summary>
        /// Frame counter, never reset by Start, so a restarted preview continues the count.
        /// </summary>
        private int frame;

        public ProDevicesUILedEffectController(BarbudaAntiguaLedDeviceViewModelBase owner, IAppCommonServices appCommonServices)
        {
            this.owner = owner;
            // The single-callback Timer constructor creates the timer unstarted; nothing runs
            // until Change is called.
            this.frameTimer = new Timer(state => this.NextFrame());
            this.turnOffTimer = new Timer(state => this.Stop());
        }

        public void Start(Action<ProDeviceColorEffectFrame> frameHandler)
        {
            // The handler is stored before the timer starts, so the immediate first tick already
            // uses it.
            this.onFrame = frameHandler;
            this.frameTimer.Change(0, FramePeriod);
        }

        public void Stop()
        {
            this.frameTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void SetupTurnOffTimer()
        {
            // An infinite period makes Stop run once after the delay; calling this again restarts
            // the countdown from zero.
            this.turnOffTimer.Change(TurnOffDelay, Timeout.InfiniteTimeSpan);
        }

        public void ReleaseTurnOffTimer()
        {
            this.turnOffTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            this.frameTimer.Dispose();
            this.turnOffTimer.Dispose();
        }

        private void NextFrame()
        {
            // Interlocked keeps the count correct if ticks overlap; Increment returns the new
            // value, so the first frame ever built is 1.
            int current = Interlocked.Increment(ref this.frame);
            // With no handler, the null-conditional call skips building the frame altogether.
            this.onFrame?.Invoke(new ProDeviceColorEffectFrame
            {
                FirstChannel = Channel(this.owner.Led1, current),
                SecondChannel = Channel(this.owner.Led2, current),
            });
        }

        private static RgbColor[] Channel(LedStripSensorViewModelBase strip, int frame)
        {
            var colors = new List<RgbColor>();
            if (strip != null)
            {
                // Every group of a strip gets the same LED count, so two groups with a count of 8
                // give a 16-colour array.
                int count = LedStripModeHelper.GetLedCount(strip.DialogLedStripMode);
                // The groups are copied to a list before the loop, as this runs on a timer thread
                // while the dialog may change them.
                foreach (LedStripGroupViewModel group in strip.DialogLedStripGroups.ToList())
                {
                    colors.AddRange(Enumerable.Range(0, count).Select(led => Color(group, frame, led, count)));
                }
            }

            // A missing strip gives an empty array rather than null.
            return colors.ToArray();
        }

        /// <summary>
        /// Rainbows turn through the hues along the LEDs, pulses fade the first colour in and out,
        /// shifts swap the two colours, runs move the first colour along the second; the rest
        /// stay on the first colour.
        /// </summary>
        private static RgbColor Color(LedStripGroupViewModel group, int frame, int led, int count)
        {
            RgbColor first = group.DialogLedStripColorFirst;
            switch (group.DialogLedStripGroupMode)
            {
                case LedStripGroupMode.Rainbow:
                case LedStripGroupMode.RainbowWave:
                case LedStripGroupMode.SpiralRainbow:
                    // Frame 3, LED 2 of 8: 30 + 2*360/8 = 120, and Hue(120) is pure green;
                    // Math.Max keeps a count of 0 from dividing by zero.
                    return Hue((frame * 10 + (led * 360 / Math.Max(count, 1))) % 360);
                case LedStripGroupMode.ColorPulse:
                case LedStripGroupMode.Heartbeat:
                    // A triangle from 1.0 down to 0 and back over 20 frames: frame 20 gives full
                    // colour, frame 10 dark, frame 15 half.
                    double level = Math.Abs((frame % 20) - 10) / 10.0;
                    return new RgbColor((byte)(first.Red * level), (byte)(first.Green * level), (byte)(first.Blue * level));
                case LedStripGroupMode.ColorShift:
                case LedStripGroupMode.Strobing:
                    // Switches colour every 10 frames.
                    return (frame / 10) % 2 == 0 ? first : group.DialogLedStripColorSecond;
                case LedStripGroupMode.ColorWave:
                case LedStripGroupMode.Visor:
                case LedStripGroupMode.Marquee:
                case LedStripGroupMode.Sequential:
                    // Only the LED at frame mod count shows the first colour: with 8 LEDs, frame
                    // 10 lights LED 2.
                    return frame % Math.Max(count, 1) == led ? first : group.DialogLedStripColorSecond;
                default:
                    return first;
            }
        }

        private static RgbColor Hue(int degrees)
        {
            // Six 60-degree sectors, each ramping one channel. Degrees 90 gives sector 1 and
            // rising 255*30/60 = 127, so falling is 128 and the colour is (128, 255, 0).
            int sector = degrees / 60;
            var rising = (byte)(255 * (degrees % 60) / 60);
            var falling = (byte)(255 - rising);
            switch (sector)
            {
                case 0:
                    return new RgbColor(255, rising, 0);
                case 1:
                    return new RgbColor(falling, 255, 0);
                case 2:
                    return new RgbColor(0, 255, rising);
                case 3:
                    return new RgbColor(0, falling, 255);
                case 4:
                    return new RgbColor(rising, 0, 255);
                default:
                    // Sector 5 (300 to 359) keeps red full while blue falls back to zero.
                    return new RgbColor(255, 0, falling);
            }
        }
    }
}
