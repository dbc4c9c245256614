/*
 * Runs a periodic LED sync over a list of DRAM devices. A timer fires every timing milliseconds.
 * On each tick, every device in a snapshot of the list is told to sync, and the loop awaits that
 * device's delay before moving to the next. The list is guarded by locking on itself, so
 * ClearModules and Dispose can change it while ticks run. Dispose stops the loop before its next
 * device and ends the timer.
 */
namespace CyvaVan.Module.Dram.Sync
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using CyvaVan.Common.Shared.Settings.Led;

    internal class DramSyncState : IDisposable
    {
        private readonly IDisposable syncObject;

        private readonly List<DramLedDeviceBase> modules = new List<DramLedDeviceBase>();

        private readonly DramLedSyncDelay delay;

        private readonly int timing;

        private bool isDisposed;

        internal DramSyncState(int timing, DramLedSyncDelay delay, IEnumerable<DramLedDeviceBase> modules)
        {
            // The timer starts before the list is filled, so an early tick may find fewer devices.
            this.syncObject = Observable.Interval(TimeSpan.FromMilliseconds(timing)).Subscribe(this.SyncAction);
            lock (this.modules)
            {
                this.modules.AddRange(modules);
            }
            this.delay = delay;
            this.timing = timing;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while another thread
        /// removes devices.
        /// </summary>
        public List<DramLedDeviceBase> Modules
        {
            get
            {
                lock (this.modules)
                {
                    return this.modules.ToList();
                }
            }
        }

        /// <summary>
        /// List.Remove ignores devices that are not in the list. The return value tells the caller
        /// whether any devices are still left to sync.
        /// </summary>
        public bool ClearModules(IEnumerable<DramLedDeviceBase> anotherModules)
        {
            lock (this.modules)
            {
                foreach (var module in anotherModules)
                {
                    this.modules.Remove(module);
                }

                return this.modules.Any();
            }
        }

        public void Dispose()
        {
            // Set before clearing, so a loop already running breaks before touching its next
            // device.
            this.isDisposed = true;
            lock (this.modules)
            {
                this.modules.Clear();
            }
            this.syncObject.Dispose();
        }

        /// <summary>
        /// Because this handler is async void, it returns at its first await. A new tick can
        /// therefore start another loop while an earlier one is still waiting on delays.
        /// </summary>
        private async void SyncAction(long t)
        {
            foreach (var module in this.Modules)
            {
                if (this.isDisposed)
                {
                    break;
                }

                module.SyncLed();
                await module.Delay(new DramSyncDelayParameters(this.delay, this.Modules.Count, 1, this.timing));
            }
        }
    }
}
