/*
 * Drives a list of RGB PRO devices from one shared stopwatch. Resume calls StartSync on each
 * device with a clock delegate, waits for all of them, then starts a timer that calls Sync on
 * every device each second. Pause stops the timer and the stopwatch but keeps the devices.
 * StopSync also clears the list, and StartSync replaces the list before resuming. The lock guards
 * the device list.
 */
using CyvaVan.Module.Dram.RgbPro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace CyvaVan.Module.Dram.Sync
{
    class DramRgbProSyncManager : IDisposable
    {
        /// <summary>
        /// Timer period in milliseconds.
        /// </summary>
        private const int syncTime = 1000;

        private IDisposable syncObject;

        private object locker = new object();
        private List<DramRgbProLedDevice> devices = new List<DramRgbProLedDevice>();
        private System.Diagnostics.Stopwatch sw = null;

        public void Dispose()
        {
            StopSync();
        }

        public void StopSync()
        {
            Pause();
            lock (locker)
            {
                devices.Clear();
            }
        }

        public async Task StartSync(List<DramRgbProLedDevice> devices)
        {
            StopSync();
            lock (locker)
            {
                this.devices.AddRange(devices);
            }
            await Resume();
        }

        public void Pause()
        {
            if (syncObject != null)
            {
                syncObject.Dispose();
                syncObject = null;
            }

            if (sw != null)
            {
                sw.Stop();
            }
        }

        public async Task Resume()
        {
            Func<DramRgbProLedDevice, Task> f = null;
            Task[] tasks;
            // Pausing first disposes any earlier timer, so two timers never drive the same
            // devices.
            Pause();

            sw = System.Diagnostics.Stopwatch.StartNew();
            lock (locker)
            {
                // The delegate reads the sw field each time it is called, so devices always see
                // the current stopwatch's elapsed milliseconds.
                f = d => d.StartSync(() => { return sw.ElapsedMilliseconds; });
                tasks = devices.Select(f).ToArray();
            }
            await Task.WhenAll(tasks);

            // The timer is created only after every StartSync task has finished. It fires at once
            // and then every 1000 ms.
            syncObject = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMilliseconds(syncTime)).Subscribe(SyncAction);
        }

        /// <summary>
        /// Builds the task array under the lock and awaits outside it, so list changes are not
        /// blocked while devices sync.
        /// </summary>
        private async void SyncAction(long t)
        {
            Func<DramRgbProLedDevice, Task> f = null;
            Task[] tasks;

            lock (locker)
            {
                f = d => d.Sync(() => { return sw.ElapsedMilliseconds; });
                tasks = devices.Select(f).ToArray();
            }
            await Task.WhenAll(tasks);
        }
    }
}
