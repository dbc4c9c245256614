/*
 * Holds fixed identification data and channel counts for the Barbuda device: six fans and four
 * temperature sensors.
 */
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.DevicesDefinitions.Barbuda
{
    public static class BarbudaDeviceDefinition
    {
        public static readonly DeviceDistinguishInfo DistinguishInfo = new DeviceDistinguishInfo("<BARBUDA-PID>", "1b1c");

        public const int FansCount = 6;

        public const int TempsCount = 4;
    }
}
