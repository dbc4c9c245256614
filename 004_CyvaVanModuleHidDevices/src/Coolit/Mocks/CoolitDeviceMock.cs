/*
 * Simulates a cooler of a given model without hardware. The constructor sizes the temperature,
 * fan, pump and LED arrays from the model's sensor counts. GetDeviceData reports the model name
 * and every reading. ProcessControlData routes LED or fan requests to the matching simulator. Fan
 * curves and temperature-based LED colours both read the first temperature simulator; every model
 * in the counts table has one.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.HidDevices.Mocks;

namespace CyvaVan.Module.HidDevices.Coolit.Mocks
{
    /// <summary>
    /// A simulated cooler with the fans, pumps, temperature sensors and LEDs of its model. A fan
    /// follows the first temperature on the curve of its mode, or holds the PWM or RPM requested.
    /// </summary>
    internal class CoolitDeviceMock : FakeHidDevice
    {
        private readonly CoolitModel model;
        private readonly BarbudaTempSimulator[] temperatures;
        private readonly BarbudaFanSimulator[] fans;
        private readonly BarbudaFanSimulator[] pumps;
        private readonly CoolitLedSettings[] leds;

        /// <summary>
        /// For example, H80i (0x3B) gives product ID "0c043b", the form that
        /// CoolitUtils.GetModelFromPid parses back; the index becomes the instance string.
        /// </summary>
        public CoolitDeviceMock(CoolitModel model, int index)
            : base(new DeviceInstance($"0c04{(byte)model:x2}", "1b1c", index.ToString()))
        {
            this.model = model;
            // Each temperature simulator is seeded with 30.0 plus its index.
            this.temperatures = this.Create(CoolitSensorType.Temperature, i => new BarbudaTempSimulator(true, 30.0 + i));
            this.fans = this.Create(CoolitSensorType.Fan, i => new BarbudaFanSimulator(true, 0));
            // Fans are seeded with 0 and pumps with 80; the fan curves applied below then drive
            // the fans.
            this.pumps = this.Create(CoolitSensorType.Pump, i => new BarbudaFanSimulator(true, 80));
            this.leds = this.Create(CoolitSensorType.Led, i => StaticColor(RgbColor.BlueColor));
            // Default maps to the Balanced curve, so fans track the first temperature from the
            // start; this must run after temperatures is filled, because SetFanMode reads its
            // first entry.
            foreach (var fan in this.fans)
            {
                this.SetFanMode(fan, CoolitFanMode.Default);
            }
        }

        public override IEnumerable<DeviceCommunicationData> GetDeviceData()
        {
            var factory = new DeviceCommunicationDataFactory(this.Instance, CoolitPathTokenParser.Instance);
            // The name reported is the enum member's name, for example "H80i".
            yield return factory.CreateData(this.model.ToString(), CoolitSensorType.DeviceName);
            for (int i = 0; i < this.temperatures.Length; i++)
            {
                // Each sensor's address is its array index.
                yield return factory.CreateData(this.temperatures[i].Temperature, CoolitSensorType.Temperature, (CoolitSensorAddress)i);
            }

            for (int i = 0; i < this.fans.Length; i++)
            {
                yield return factory.CreateData((int)this.fans[i].Speed, CoolitSensorType.Fan, (CoolitSensorAddress)i);
            }

            for (int i = 0; i < this.pumps.Length; i++)
            {
                yield return factory.CreateData((int)this.pumps[i].Speed, CoolitSensorType.Pump, (CoolitSensorAddress)i);
            }

            for (int i = 0; i < this.leds.Length; i++)
            {
                // A temperature-based LED reports the colour interpolated at the first sensor's
                // temperature; any other mode reports its first colour, so Colors must hold at
                // least one entry.
                var color = this.leds[i].Mode == CoolitLedMode.TemperatureBased ? CoolitLedColorInterpolator.Interpolate(this.leds[i], this.temperatures[0].Temperature) : this.leds[i].Colors[0];
                yield return factory.CreateData(color.ToByteArray(), CoolitSensorType.LedColor, (CoolitSensorAddress)i);
            }
        }

        /// <summary>
        /// The LED settings (mode, colour count, RGB colours, whole-degree temperatures) of the
        /// LED at the request's address, or a fan's mode, PWM in percent or RPM, each an int.
        /// </summary>
        public override void ProcessControlData(DeviceCommunicationData data)
        {
            var parser = CoolitPathTokenParser.Instance;
            int address = (int)parser.GetEnumValue<CoolitSensorAddress>(data.DevicePathToken);
            var controller = parser.GetEnumValue<CoolitControllerType>(data.DevicePathToken);
            // LED requests are handled before the fan bounds check, because SetLed checks the
            // address against the LED count instead.
            if (controller == CoolitControllerType.LedMode)
            {
                this.SetLed(address, data.Data);
                return;
            }

            // Addresses beyond the model's fans are ignored; for example a C100_Pump has no fans,
            // so every fan request stops here.
            if (address >= this.fans.Length)
            {
                return;
            }

            int value = data.Data.ConvertIntFromBytes();
            switch (controller)
            {
                case CoolitControllerType.FanMode:
                    this.SetFanMode(this.fans[address], (CoolitFanMode)value);
                    break;
                case CoolitControllerType.FanPWM:
                    this.fans[address].Power = (byte)value;
                    break;
                case CoolitControllerType.FanRPM:
                    this.fans[address].Speed = (ushort)value;
                    break;
            }
        }

        public override void SetAllFans100Percents()
        {
            foreach (var fan in this.fans)
            {
                // Full power replaces whatever curve or fixed speed the fan had.
                fan.Power = 100;
            }
        }

        public override void SetAllLeds(RgbColor color)
        {
            for (int i = 0; i < this.leds.Length; i++)
            {
                // Each LED gets a new static settings object, which drops any temperature mode or
                // stored temperatures.
                this.leds[i] = StaticColor(color);
            }
        }

        /// <summary>
        /// Byte layout is mode, colour count n, then n RGB triples, then one whole-degree
        /// temperature per remaining byte; for example [mode, 2, r1, g1, b1, r2, g2, b2, 30, 45]
        /// gives two colours read from offsets 2 and 5, and temperatures 30.0 and 45.0 from offset
        /// 8. Addresses past the LED count are ignored.
        /// </summary>
        private void SetLed(int address, byte[] bytes)
        {
            if (address < this.leds.Length)
            {
                this.leds[address] = new CoolitLedSettings
                {
                    Mode = (CoolitLedMode)bytes[0],
                    Colors = Enumerable.Range(0, bytes[1]).Select(i => new RgbColor(bytes.Skip(2 + (3 * i)).Take(3).ToArray())).ToList(),
                    Temperatures = bytes.Skip(2 + (3 * bytes[1])).Select(t => (double)t).ToList(),
                };
            }
        }

        /// <summary>
        /// Colors is filled by a collection initializer, which adds the colour to the list the new
        /// settings object already holds.
        /// </summary>
        private static CoolitLedSettings StaticColor(RgbColor color)
        {
            return new CoolitLedSettings { Mode = CoolitLedMode.StaticColor, Colors = { color } };
        }

        /// <summary>
        /// Builds one element per sensor of this type on the model, passing each index; an unknown
        /// model yields an empty array.
        /// </summary>
        private T[] Create<T>(CoolitSensorType type, System.Func<int, T> create)
        {
            return Enumerable.Range(0, CoolitUtils.GetMaxSensorsCount(this.model, type)).Select(create).ToArray();
        }

        /// <summary>
        /// The curve modes put the fan on their curve; in the fixed modes it keeps its speed until
        /// the PWM or RPM request.
        /// </summary>
        private void SetFanMode(BarbudaFanSimulator fan, CoolitFanMode mode)
        {
            CoolerFanProfile.SetPoints points;
            switch (mode)
            {
                case CoolitFanMode.Quiet:
                    points = BarbudaCoolerPoints.Quiet;
                    break;
                case CoolitFanMode.Balanced:
                // Default shares the Balanced curve.
                case CoolitFanMode.Default:
                    points = BarbudaCoolerPoints.Balanced;
                    break;
                case CoolitFanMode.Performance:
                    points = BarbudaCoolerPoints.Performance;
                    break;
                case CoolitFanMode.Custom:
                    points = CoolitCoolerPoints.Custom;
                    break;
                // Any other mode leaves the fan's current state untouched, so it keeps its speed
                // until a PWM or RPM request.
                default:
                    return;
            }

            // The preset binds the fan to the first temperature simulator, so later changes to
            // that reading move the fan.
            fan.SetPresetData(this.temperatures[0], BarbudaAntiguaCommunicationDataHelper.PointsToBarbudaPresetData(points));
        }
    }
}
