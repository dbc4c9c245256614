/*
 * Staggers the start of modules in a group. Each module waits a step times its index, and the step
 * comes from the chosen delay setting, lowered to fit the timing value when one is given. Module 0
 * never waits.
 */
using CyvaVan.Common.Shared.Settings.Led;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CyvaVan.Module.Dram.Sync
{
    public static class DramSyncDelayHelper
    {
        /// <summary>
        /// Default step lengths in milliseconds. They are public mutable statics, so changing them
        /// affects every later call.
        /// </summary>
        public static int GroupDelayShort = 150;
        public static int GroupDelayMedium = 450;
        public static int GroupDelayLong = 900;

        /// <summary>
        /// NO_DELAY returns at once, whatever the index.
        /// </summary>
        public static async Task Delay(DramSyncDelayParameters parameters)
        {
            if (parameters.Delay != DramLedSyncDelay.NO_DELAY)
            {
                await Task.Delay(GetTimingDependentDelay(parameters) * parameters.ModuleIndex);
            }
        }

        /// <summary>
        /// With MEDIUM, Timings 2000 and ModuleCount 4, the capped step is 2000/4/4=125 by integer
        /// division, so min(450,125)=125. Module index 2 then waits 250 ms. A Timings or
        /// ModuleCount of zero or less keeps the default step.
        /// </summary>
        private static int GetTimingDependentDelay(DramSyncDelayParameters parameters)
        {
            int delay = GetDefaultDelay(parameters.Delay);

            if (parameters.Timings > 0 && parameters.ModuleCount > 0)
            {
                switch (parameters.Delay)
                {
                    case DramLedSyncDelay.SHORT:
                        delay = Math.Min(delay, parameters.Timings / parameters.ModuleCount / 8);
                        break;
                    case DramLedSyncDelay.MEDIUM:
                        delay = Math.Min(delay, parameters.Timings / parameters.ModuleCount / 4);
                        break;
                    case DramLedSyncDelay.LONG:
                        delay = Math.Min(delay, parameters.Timings / parameters.ModuleCount / 2);
                        break;
                }
            }

            return delay;
        }

        private static int GetDefaultDelay(DramLedSyncDelay delay)
        {
            switch (delay)
            {
                case DramLedSyncDelay.SHORT:
                    return GroupDelayShort;

                case DramLedSyncDelay.MEDIUM:
                    return GroupDelayMedium;

                // Any unlisted value, including NO_DELAY, maps to the long step.
                case DramLedSyncDelay.LONG:
                default:
                    return GroupDelayLong;
            }
        }
    }
}
