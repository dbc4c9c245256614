/*
 * Lists connected HID devices through the device manager, at most once every ten seconds, unless a
 * forced-update window makes every call list them again. One lock guards the stored array and both
 * timestamps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices
{
    /// <summary>
    /// The list of connected HID devices, listed again when it is older than ten seconds, or on
    /// every call while a forced update lasts.
    /// </summary>
    public class HidDevicesCache
    {
        private static readonly TimeSpan CacheLength = TimeSpan.FromSeconds(10);

        private readonly IHidDeviceManager deviceManager;
        private readonly object sync = new object();
        private HidSharp.HidDevice[] devices = new HidSharp.HidDevice[0];
        private DateTime listedAt = DateTime.MinValue;
        private DateTime forcedUntil = DateTime.MinValue;

        public HidDevicesCache(IHidDeviceManager deviceManager)
        {
            this.deviceManager = deviceManager;
        }

        public void ForceCacheUpdate(double seconds)
        {
            lock (this.sync)
            {
                // Each call replaces the end time, even with an earlier one.
                this.forcedUntil = DateTime.Now.AddSeconds(seconds);
            }
        }

        public IEnumerable<HidSharp.HidDevice> GetCachedDevices()
        {
            lock (this.sync)
            {
                var now = DateTime.Now;
                // Starting at MinValue makes the first call list; for example, after a listing at
                // time t, a call at t+5 s returns the stored array, and one at t+11 s lists again.
                if (now < this.forcedUntil || now - this.listedAt > CacheLength)
                {
                    this.devices = this.deviceManager.GetDevices().ToArray();
                    this.listedAt = now;
                }

                // The same array is returned to every caller until the next listing.
                return this.devices;
            }
        }
    }
}
