/*
 * Tells whether a pid and vid pair belongs to the receiver family by comparing it, ignoring case,
 * with the two known pairs; a null device matches neither.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.DevicesDefinitions
{
    public static class AntiguaFamilyDefinition
    {
        /// <summary>
        /// The receiver, running or in its bootloader.
        /// </summary>
        public static bool IsMember(DeviceDistinguishInfo device)
        {
            return AntiguaDeviceDefinition.DistinguishInfo.Equals(device) || AntiguaDeviceDefinition.BootloaderDistinguishInfo.Equals(device);
        }
    }
}
