/*
 * An immutable value that pairs one LED group's colour with its strip and group index. ProDevice
 * builds one per group from the group's first colour, numbering the groups by their sorted order
 * in the strip.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// The colour of one LED group of a strip.
    /// </summary>
    internal struct ProDeviceColorContainer
    {
        public ProDeviceColorContainer(RgbColor rgbColor, ProDeviceLedStripIndexType ledStripIndex, ProDeviceLedGroupIndexType ledGroupIndex)
        {
            this.RgbColor = rgbColor;
            this.LedStripIndex = ledStripIndex;
            this.LedGroupIndex = ledGroupIndex;
        }

        public RgbColor RgbColor { get; }

        public ProDeviceLedStripIndexType LedStripIndex { get; }

        public ProDeviceLedGroupIndexType LedGroupIndex { get; }
    }
}
