using System;
using System.Runtime.InteropServices;

namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// One group of LEDs on a strip with its effect. Blittable and sequential, so it goes to the
    /// devices byte for byte; keep the member order.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LedStripGroup
    {
        public byte GroupId { get; set; }

        public LedStripGroupMode Mode { get; set; }

        public LedStripColorType ColorType { get; set; }

        public LedStripGroupDirection Direction { get; set; }

        public LedStripGroupSpeed Speed { get; set; }

        /// <summary>
        /// 0xFF when the group follows no temperature sensor.
        /// </summary>
        public byte TempId { get; set; }

        public RgbColor ColorFirst { get; set; }

        public RgbColor ColorSecond { get; set; }

        public RgbColor ColorThird { get; set; }

        public double TempFirst { get; set; }

        public double TempSecond { get; set; }

        public double TempThird { get; set; }
    }
}
