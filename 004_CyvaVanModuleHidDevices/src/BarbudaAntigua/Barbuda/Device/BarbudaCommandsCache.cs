/*
 * Remembers, per controller, the last fan buffer and brightness byte sent to each index, so a
 * caller can skip sending an identical command again. The pool hands out one shared cache per
 * device ID, creates it on first request and has no way to remove it.
 */
using System.Collections.Concurrent;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Barbuda.Device
{
    /// <summary>
    /// The fan and brightness commands last sent to one controller.
    /// </summary>
    internal class BarbudaCommandsCache
    {
        private readonly CommandsCache<BarbudaFanIndexType> fans = new CommandsCache<BarbudaFanIndexType>();
        private readonly CommandsCache<BarbudaLedStripIndexType> brightness = new CommandsCache<BarbudaLedStripIndexType>();

        /// <summary>
        /// Buffers are compared by content, and the stored record is a copy, so changing the buffer
        /// after this call does not alter what was recorded.
        /// </summary>
        public bool CanSetFan(BarbudaFanIndexType index, byte[] buffer)
        {
            return this.fans.CanSet(index, buffer);
        }

        /// <summary>
        /// The single byte is wrapped in a one-element array so that brightness uses the same
        /// byte-sequence comparison as the fans.
        /// </summary>
        public bool CanSetBrightness(BarbudaLedStripIndexType index, byte value)
        {
            return this.brightness.CanSet(index, new[] { value });
        }
    }

    /// <summary>
    /// One cache per controller, kept by its device path across openings.
    /// </summary>
    internal static class BarbudaHidDeviceCommandsCachePool
    {
        private static readonly ConcurrentDictionary<string, BarbudaCommandsCache> caches = new ConcurrentDictionary<string, BarbudaCommandsCache>();

        public static BarbudaCommandsCache GetCache(BarbudaAntiguaHidDevice hidDevice)
        {
            // Under contention GetOrAdd may run the factory more than once, but only one cache is
            // stored and returned for each ID.
            return caches.GetOrAdd(hidDevice.DeviceId, id => new BarbudaCommandsCache());
        }
    }
}
