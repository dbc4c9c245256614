/*
 * Simulates a supply from a fixed output load: input power assumes 92% efficiency at 230 V input,
 * and the load is split 85, 10 and 5 percent over the 12 V, 5 V and 3.3 V rails. Temperature
 * decays exponentially from its value at the last fan change toward a settling point that falls as
 * fan power rises. Fan speed is fan power as a percentage of 1800 rpm.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;

namespace CyvaVan.Devices.Zalvivo.Factories
{
    /// <summary>
    /// A simulated supply with a fixed load: its temperature moves towards a settling point
    /// (halfway in about seven seconds), which drops as the fan speeds up.
    /// </summary>
    internal class ZalvivoDeviceMock : ZalvivoDevice
    {
        private const int MaxFanRpm = 1800;
        private const int AutomaticFanPower = 40;

        /// <summary>
        /// Model throws KeyNotFoundException for any product ID not listed here, such as 1c00.
        /// </summary>
        private static readonly Dictionary<string, string> Models = new Dictionary<string, string>
        {
            { "1c02", "AX1500i" }, { "1c0e", "AX850i" }, { "1c0f", "AX1000i" }, { "1c10", "AX1300i" }, { "1c11", "AX1600i" },
        };

        private readonly double load;
        private double fanPower = AutomaticFanPower;
        private double startTemperature = 25;
        private DateTime start = DateTime.UtcNow;

        public ZalvivoDeviceMock(string pid, string serial, double load)
            : base(pid, serial)
        {
            this.load = load;
        }

        public override string Model
        {
            get { return Models[this.Instance.DeviceTypeInfo.Pid]; }
        }

        protected override double ReadSensor(ZalvivoSensorType sensor, ZalvivoPageType rail)
        {
            // Any rail other than 12 V and 5 V counts as 3.3 V; with a load of 500, the 12 V rail
            // reports 425 power and about 35.4 current.
            double share = rail == ZalvivoPageType.Plus12V ? 0.85 : rail == ZalvivoPageType.Plus5V ? 0.1 : 0.05;
            double volts = rail == ZalvivoPageType.Plus12V ? 12 : rail == ZalvivoPageType.Plus5V ? 5 : 3.3;
            switch (sensor)
            {
                case ZalvivoSensorType.Temperature:
                    return this.Temperature();
                case ZalvivoSensorType.TemperatureA:
                    return this.Temperature() - 3;
                case ZalvivoSensorType.VoltageIn:
                    return 230;
                case ZalvivoSensorType.CurrentIn:
                    // With a load of 500, this gives about 2.36, and PowerIn gives about 543.5.
                    return this.load / 0.92 / 230;
                case ZalvivoSensorType.PowerIn:
                    return this.load / 0.92;
                case ZalvivoSensorType.PowerOutTotal:
                    return this.load;
                case ZalvivoSensorType.FanSpeed:
                    // In automatic mode this is 40 × 1800 / 100 = 720 rpm.
                    return this.fanPower * MaxFanRpm / 100;
                case ZalvivoSensorType.VoltageOut:
                    return volts;
                case ZalvivoSensorType.CurrentOut:
                    return this.load * share / volts;
                case ZalvivoSensorType.PowerOut:
                    return this.load * share;
                default:
                    return 0;
            }
        }

        protected override void WriteFan(ZalvivoNativeFanModeType mode, byte power)
        {
            // The temperature at this moment becomes the new start, so the curve continues without
            // a jump when fan power changes.
            this.startTemperature = this.Temperature();
            this.start = DateTime.UtcNow;
            this.fanPower = mode == ZalvivoNativeFanModeType.Manual ? power : AutomaticFanPower;
        }

        protected override void WriteOverCurrentLimit(ZalvivoOutput12VIndexType channel, int limit)
        {
        }

        private double Temperature()
        {
            // With a load of 500 and automatic power 40, the settling point is 25 + 500 × 0.8 / 20
            // = 45, or 30 at full fan power. The gap to it shrinks by e^(−t/10), halving in about
            // 6.9 seconds.
            double settling = 25 + (this.load * (1.2 - (this.fanPower / 100)) / 20);
            return settling + ((this.startTemperature - settling) * Math.Exp(-(DateTime.UtcNow - this.start).TotalSeconds / 10));
        }
    }
}
