using System.Linq;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// Colours for a run of LEDs on a strip: the first LED, the count, then red, green and blue
    /// of each LED. At most 19 colours fit in one report.
    /// </summary>
    internal class ProDeviceLedCommand
    {
        public const int MaxColors = 19;

        private readonly byte firstLed;
        private readonly RgbColor[] colors;

        public ProDeviceLedCommand(byte firstLed, RgbColor[] colors)
        {
            this.firstLed = firstLed;
            this.colors = colors;
        }

        public byte[] ToByteArray()
        {
            return new[] { this.firstLed, (byte)this.colors.Length }.Concat(this.colors.SelectMany(c => c.ToByteArray())).ToArray();
        }
    }
}
