using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// A group of neighbouring LEDs on a strip lit in one colour: the first LED, the count, then
    /// red, green and blue.
    /// </summary>
    internal class ProDeviceGroupLedCommand
    {
        public ProDeviceGroupLedCommand(byte index, byte length, RgbColor color)
        {
            this.Index = index;
            this.Length = length;
            this.Color = color;
        }

        public byte Index { get; private set; }

        public byte Length { get; private set; }

        public RgbColor Color { get; set; }

        public byte[] ToByteArray()
        {
            return new[] { this.Index, this.Length, this.Color.Red, this.Color.Green, this.Color.Blue };
        }
    }
}
