using System.Collections.Generic;
using CyvaVan.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// A group of neighbouring LEDs on a strip and its effect: the first LED, the count, mode,
    /// speed, direction, colour type, three colours (R, G, B), then three temperatures in
    /// hundredths of a degree, high byte first.
    /// </summary>
    internal class ProDeviceGroupLedCommand
    {
        public ProDeviceGroupLedCommand(LedStripGroup group)
        {
            this.Group = group;
        }

        public byte Index { get; set; }

        public byte Length { get; set; }

        public LedStripGroup Group { get; set; }

        public byte[] ToByteArray()
        {
            var bytes = new List<byte> { this.Index, this.Length, (byte)this.Group.Mode, (byte)this.Group.Speed, (byte)this.Group.Direction, (byte)this.Group.ColorType };
            foreach (RgbColor color in new[] { this.Group.ColorFirst, this.Group.ColorSecond, this.Group.ColorThird })
            {
                bytes.AddRange(color.ToByteArray());
            }

            foreach (double temp in new[] { this.Group.TempFirst, this.Group.TempSecond, this.Group.TempThird })
            {
                var value = new CLinkUint16((ushort)(int)(temp * 100));
                bytes.Add(value.HighByte);
                bytes.Add(value.LowByte);
            }

            return bytes.ToArray();
        }
    }
}
