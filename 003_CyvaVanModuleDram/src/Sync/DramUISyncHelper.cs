/*
 * Throttles UI sync. A new Timestamp is kept only while the helper is enabled and the time is more
 * than one second after the last kept one. Keeping it sets IsAllowed, and nothing here clears that
 * flag.
 */
using System;

namespace CyvaVan.Module.Dram.Sync
{
    public class DramUISyncHelper
    {
        public bool IsEnabled { get; set; }

        public bool IsAllowed { get; set; }

        protected DateTime timestamp = default(DateTime);
        protected TimeSpan DefaultTimestampResoulution = TimeSpan.FromMilliseconds(1000);

        public DateTime Timestamp
        {
            get
            {
                return timestamp;
            }
            set
            {
                // Earlier or equal times are dropped. A time exactly 1000 ms later is also
                // dropped, because the comparison is strict.
                if (IsEnabled && value.Subtract(timestamp) > DefaultTimestampResoulution)
                {
                    timestamp = value;
                    IsAllowed = true;
                }
            }
        }

        public DramUISyncHelper(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }
    }
}
