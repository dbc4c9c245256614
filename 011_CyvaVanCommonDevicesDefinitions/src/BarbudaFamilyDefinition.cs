/*
 * Tells whether a pid and vid pair belongs to the controller family by comparing it, ignoring
 * case, with three known pairs: the main one, the lighting one and the bootloader one; null
 * matches none.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.DevicesDefinitions
{
    public static class BarbudaFamilyDefinition
    {
        /// <summary>
        /// The controller, its lighting part or its bootloader.
        /// </summary>
        public static bool IsMember(DeviceDistinguishInfo device)
        {
            return BarbudaDeviceDefinition.DistinguishInfo.Equals(device) || BarbudaDeviceDefinition.LedDistinguishInfo.Equals(device)
                || BarbudaDeviceDefinition.BootloaderDistinguishInfo.Equals(device);
        }
    }
}
