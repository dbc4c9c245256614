using System.Collections.Concurrent;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Antigua.Device
{
    /// <summary>
    /// The brightness last sent to each strip of one controller.
    /// </summary>
    internal class AntiguaCommandsCache
    {
        private readonly CommandsCache<AntiguaLedStripIndexType> brightness = new CommandsCache<AntiguaLedStripIndexType>();

        public bool CanSetBrightness(AntiguaLedStripIndexType index, byte value)
        {
            return this.brightness.CanSet(index, new[] { value });
        }
    }

    /// <summary>
    /// One cache per controller, kept by its device path across openings.
    /// </summary>
    internal static class AntiguaHidDeviceCommandsCachePool
    {
        private static readonly ConcurrentDictionary<string, AntiguaCommandsCache> caches = new ConcurrentDictionary<string, AntiguaCommandsCache>();

        public static AntiguaCommandsCache GetCache(BarbudaAntiguaHidDevice hidDevice)
        {
            return caches.GetOrAdd(hidDevice.DeviceId, id => new AntiguaCommandsCache());
        }
    }
}
