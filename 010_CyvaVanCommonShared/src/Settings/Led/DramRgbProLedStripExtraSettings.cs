using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// Whether one effect covers all memory modules, and which modules run it downwards (one bit
    /// per slot in DownMask).
    /// </summary>
    [Serializable]
    public class DramRgbProLedStripExtraSettings
    {
        public SensorInstance Sensor { get; set; }

        public bool IsAll { get; set; }

        public int DownMask { get; set; }

        public bool IsDown(int index)
        {
            return (this.DownMask & (1 << index)) != 0;
        }

        public void SetUp(int index, bool isDown)
        {
            if (isDown)
            {
                this.DownMask |= 1 << index;
            }
            else
            {
                this.DownMask &= ~(1 << index);
            }
        }

        public static DramRgbProLedStripExtraSettings CreateDefaultExtraSettings(SensorInstance sensor)
        {
            return new DramRgbProLedStripExtraSettings { Sensor = sensor, IsAll = true };
        }
    }
}
