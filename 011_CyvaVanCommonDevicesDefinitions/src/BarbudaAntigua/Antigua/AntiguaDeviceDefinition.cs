/*
 * Fixed Antigua constants: two LED strips, a 63-byte output buffer, and one identifier pair for
 * normal mode and one for bootloader mode.
 */
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua
{
    public static class AntiguaDeviceDefinition
    {
        public const int LedStripsCount = 2;

        public const int OutputBufferSize = 63;

        /// <summary>
        /// The two pairs differ only in their first string.
        /// </summary>
        public static readonly DeviceDistinguishInfo DistinguishInfo = new DeviceDistinguishInfo("0c0b", "1b1c");

        public static readonly DeviceDistinguishInfo BootloaderDistinguishInfo = new DeviceDistinguishInfo("0c0c", "1b1c");
    }
}
