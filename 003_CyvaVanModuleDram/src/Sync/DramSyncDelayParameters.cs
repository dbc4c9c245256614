/*
 * Plain mutable holder for the four inputs DramSyncDelayHelper reads: the delay setting, the
 * module count, this module's index, and a timing value.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Module.Dram.Sync
{
    public class DramSyncDelayParameters
    {
        public DramSyncDelayParameters(DramLedSyncDelay delay, int moduleCount, int moduleIndex, int timings)
        {
            this.Delay = delay;
            this.ModuleCount = moduleCount;
            this.ModuleIndex = moduleIndex;
            this.Timings = timings;
        }

        public DramLedSyncDelay Delay
        {
            get;
            set;
        }

        public int ModuleCount
        {
            get;
            set;
        }

        public int ModuleIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Used only when it and ModuleCount are both positive, to cap the per-module step.
        /// </summary>
        public int Timings
        {
            get;
            set;
        }
    }
}
