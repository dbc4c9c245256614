/*
 * Serializable base for DRAM LED sync sets. It holds the sensors in the set plus speed, delay,
 * direction and sync flag, and leaves the byte encoding and the split into per-sensor sets to
 * subclasses.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Settings
{
    [System.Serializable]
    public abstract class DramBaseLedSyncSetSettings
    {
        /// <summary>
        /// Public field rather than property; ReadableSettings finds a sync set by membership in
        /// this list.
        /// </summary>
        public List<SensorInstance> Sensors;

        public int Speed { get; set; }
        public DramLedSyncDelay LedSyncDelay { get; set; }
        public DramLedSpeedDirection LedSpeedDirection { get; set; }
        public bool IsSync { get; set; }

        protected DramBaseLedSyncSetSettings()
        {
            Sensors = new List<SensorInstance> { };
            Speed = 10;
            IsSync = false;
        }

        public abstract byte[] ToBytes();
        public abstract IEnumerable<DramBaseLedSyncSetSettings> Unsync();
    }
}
