/*
 * Fixed Barbuda constants: six fans, four temperature inputs, two LED strips, six preset points
 * and a 63-byte output buffer.
 */
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public static class BarbudaDeviceDefinition
    {
        public const int FansCount = 6;
        public const int TempsCount = 4;
        public const int LedStripsCount = 2;
        public const int PresetPointsCount = 6;

        public const int OutputBufferSize = 63;

        /// <summary>
        /// All three identifiers share the second string; the LED one adds a suffix to the normal
        /// first string so it stays distinct.
        /// </summary>
        public static readonly DeviceDistinguishInfo DistinguishInfo = new DeviceDistinguishInfo("0c10", "1b1c");

        public static readonly DeviceDistinguishInfo BootloaderDistinguishInfo = new DeviceDistinguishInfo("0c11", "1b1c");

        public static readonly DeviceDistinguishInfo LedDistinguishInfo = new DeviceDistinguishInfo("0c10led", "1b1c");
    }
}
