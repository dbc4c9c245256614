/*
 * Holds an unchanging snapshot of which colour one group of one Antigua strip shows; the strip
 * index, group index and RGB colour are set once in the constructor and only read afterwards.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.HidDevices.Antigua.Device
{
    /// <summary>
    /// The colour a group of a strip shows now.
    /// </summary>
    public class AntiguaLedColorContainer
    {
        public AntiguaLedColorContainer(AntiguaLedStripIndexType ledStripIndex, AntiguaLedGroupIndexType ledGroupIndex, RgbColor rgbColor)
        {
            this.LedStripIndex = ledStripIndex;
            this.LedGroupIndex = ledGroupIndex;
            this.RgbColor = rgbColor;
        }

        public AntiguaLedStripIndexType LedStripIndex { get; }

        public AntiguaLedGroupIndexType LedGroupIndex { get; }

        public RgbColor RgbColor { get; }
    }
}
