/*
 * Serializable lighting and temperature-warning settings for a sensor. The parameterless
 * constructor sets the defaults, and ToBytes produces a fixed 16-byte encoding. The sensor-taking
 * constructor and CreateDefault both chain to those defaults and only add the SensorInstance.
 * FanType and Sensor are not part of the byte encoding.
 */
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Utils;
using System;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class LiquidCoolerSettings
    {
        public LiquidCoolerSettings()
        {
            this.MainLed = new RgbColor(0x00FFFFFF);
            // 0x0000FFFF unpacks to (0, 255, 255). HighTempWarning defaults to red and HighTemp to
            // 45.0.
            this.FadeTo = new RgbColor(0x0000FFFF);
            this.HighTempWarning = new RgbColor(0x00FF0000);
            this.HighTemp = 45.0;

            this.FadeThrobInt = 10;
            this.ThrobSeq = 5;

            this.IsLightEnable = true;
            this.IsFadeEnable = false;
            this.IsThrobEnable = false;
            this.IsHighTempEnable = true;
        }

        public LiquidCoolerSettings(SensorInstance instance) : this()
        {
            this.Sensor = instance;
        }

        public RgbColor MainLed { get; set; }

        public RgbColor FadeTo { get; set; }

        public RgbColor HighTempWarning { get; set; }

        public Double HighTemp { get; set; }

        public Byte FadeThrobInt { get; set; }

        public Byte ThrobSeq { get; set; }

        public bool IsLightEnable { get; set; }

        public bool IsFadeEnable { get; set; }

        public bool IsThrobEnable { get; set; }

        public bool IsHighTempEnable { get; set; }

        public ValvoNiaFanControlType FanType { get; set; }

        public SensorInstance Sensor { get; set; }

        public static LiquidCoolerSettings CreateDefault(SensorInstance instance)
        {
            LiquidCoolerSettings settings = new LiquidCoolerSettings(instance);
            return settings;
        }

        /// <summary>
        /// Packs the values in a fixed order: three RGB triples (main, fade-to, warning), HighTemp
        /// rounded to a byte, FadeThrobInt, ThrobSeq, then the four flags as 1 or 0. With the
        /// defaults the result is FF FF FF 00 FF FF FF 00 00 2D 0A 05 01 00 00 01, where 2D is 45.
        /// HighTemp passes through MathUtil.RoundToByte, so 44.6 becomes 45.
        /// </summary>
        public byte[] ToBytes()
        {
            return new byte[]
            {
                this.MainLed.Red,
                this.MainLed.Green,
                this.MainLed.Blue,
                this.FadeTo.Red,
                this.FadeTo.Green,
                this.FadeTo.Blue,
                this.HighTempWarning.Red,
                this.HighTempWarning.Green,
                this.HighTempWarning.Blue,
                MathUtil.RoundToByte(this.HighTemp),
                this.FadeThrobInt,
                this.ThrobSeq,
                this.IsLightEnable ? (Byte)0x1 : (Byte)0x0,
                this.IsFadeEnable ? (Byte)0x1 : (Byte)0x0,
                this.IsThrobEnable ? (Byte)0x1 : (Byte)0x0,
                this.IsHighTempEnable ? (Byte)0x1 : (Byte)0x0
            };
        }
    }
}
