using System.Collections.Generic;
using CyvaVan.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Module.HidDevices.Antigua.Definitions.Led
{
    /// <summary>
    /// A group of LEDs on a strip and its effect. Bytes: first LED, LED count, mode, speed,
    /// direction, colour type, three colours (R, G, B), then three temperatures in hundredths of
    /// a degree, high byte first.
    /// </summary>
    public class BarbudaAntiguaGroupLedCommand
    {
        private readonly LedStripGroup group;

        public BarbudaAntiguaGroupLedCommand(LedStripGroup group)
        {
            this.group = group;
        }

        public byte Index { get; set; }

        public byte Length { get; set; }

        public LedStripGroupMode Mode => this.group.Mode;

        public byte[] ToByteArray()
        {
            var bytes = new List<byte>
            {
                this.Index, this.Length, (byte)this.group.Mode, (byte)this.group.Speed, (byte)this.group.Direction, (byte)this.group.ColorType,
            };
            foreach (RgbColor color in new[] { this.group.ColorFirst, this.group.ColorSecond, this.group.ColorThird })
            {
                bytes.AddRange(color.ToByteArray());
            }

            foreach (double temp in new[] { this.group.TempFirst, this.group.TempSecond, this.group.TempThird })
            {
                var value = new CLinkUint16((ushort)(int)(temp * 100));
                bytes.Add(value.HighByte);
                bytes.Add(value.LowByte);
            }

            return bytes.ToArray();
        }
    }
}
