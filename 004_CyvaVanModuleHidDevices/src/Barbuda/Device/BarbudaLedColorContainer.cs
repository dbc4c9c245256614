/*
 * Holds an unchanging snapshot of which colour one group of one Barbuda strip shows; the strip
 * index, group index and RGB colour are set once in the constructor and only read afterwards.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    /// <summary>
    /// The colour a group of a strip shows now.
    /// </summary>
    public class BarbudaLedColorContainer
    {
        public BarbudaLedColorContainer(BarbudaLedStripIndexType ledStripIndex, BarbudaLedGroupIndexType ledGroupIndex, RgbColor rgbColor)
        {
            this.LedStripIndex = ledStripIndex;
            this.LedGroupIndex = ledGroupIndex;
            this.RgbColor = rgbColor;
        }

        public BarbudaLedStripIndexType LedStripIndex { get; }

        public BarbudaLedGroupIndexType LedGroupIndex { get; }

        public RgbColor RgbColor { get; }
    }
}
