using System.Linq;

namespace CyvaVan.Module.HidDevices.Antigua.Definitions.Led
{
    /// <summary>
    /// One colour channel of a run of LEDs: the first LED, the count, the channel, then one value
    /// per LED.
    /// </summary>
    public class BarbudaAntiguaLedCommand
    {
        private readonly byte startIndex;
        private readonly BarbudaAntiguaLedColorType colorType;
        private readonly byte[] values;

        public BarbudaAntiguaLedCommand(byte startIndex, BarbudaAntiguaLedColorType colorType, byte[] values)
        {
            this.startIndex = startIndex;
            this.colorType = colorType;
            this.values = values;
        }

        public byte[] ToByteArray()
        {
            return new[] { this.startIndex, (byte)this.values.Length, (byte)this.colorType }.Concat(this.values).ToArray();
        }
    }
}
