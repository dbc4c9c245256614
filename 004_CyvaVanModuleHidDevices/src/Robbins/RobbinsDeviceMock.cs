/*
 * Simulates a power supply with the instance built from 0c06, 1b1c and the index. Its fan speed
 * comes from a fan simulator driven by a temperature simulator through the Quiet cooler points,
 * and its current is a generated value around 25. Its logo colour and brightness are plain fields.
 * Readings go out as four values in a fixed order, and control requests and SetAllLeds change only
 * the two logo fields, which the next GetDeviceData reports back.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Robbins;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Robbins;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.HidDevices.Mocks;

namespace CyvaVan.Module.HidDevices.Robbins
{
    /// <summary>
    /// A simulated power supply with a lit logo: its fan follows its own temperature, and the
    /// logo takes a colour code and a brightness.
    /// </summary>
    internal class RobbinsDeviceMock : FakeHidDevice
    {
        private readonly BarbudaTempSimulator temperature = new BarbudaTempSimulator(true, 33.0);
        private readonly BarbudaFanSimulator fan = new BarbudaFanSimulator(true, 0);
        /// <summary>
        /// The colour is a packed 0xRRGGBB value held as a double, the type CreateData and
        /// ConvertDoubleFromBytes use here; the start value has only the blue byte set.
        /// </summary>
        private double brightness = 100;
        private double color = 0x0000FF;

        public RobbinsDeviceMock(int index)
            : base(new DeviceInstance("0c06", "1b1c", index.ToString()))
        {
            // Binds the fan to the temperature simulator through the Quiet curve points, so the
            // reported fan speed follows the simulated temperature.
            this.fan.SetPresetData(this.temperature, BarbudaAntiguaCommunicationDataHelper.PointsToBarbudaPresetData(BarbudaCoolerPoints.Quiet));
        }

        public override IEnumerable<DeviceCommunicationData> GetDeviceData()
        {
            // This is an iterator, so nothing is read until the caller enumerates, and each
            // enumeration builds a fresh factory and reads current values.
            var factory = new DeviceCommunicationDataFactory(this.Instance, RobbinsPsuPathTokenParser.Instance);
            yield return factory.CreateData((double)this.fan.Speed, RobbinsPsuSensorType.FanRpm);
            yield return factory.CreateData(DeviationGenerator.Generate(25.0), RobbinsPsuSensorType.Current);
            yield return factory.CreateData(this.brightness, RobbinsPsuSensorType.Brightness);
            yield return factory.CreateData(this.color, RobbinsPsuSensorType.Color);
        }

        /// <summary>
        /// The colour code to set or the brightness, each a double.
        /// </summary>
        public override void ProcessControlData(DeviceCommunicationData data)
        {
            // A request whose token names any other sensor type matches no case and changes
            // nothing; ColorToSet writes the field that is reported as Color.
            switch (RobbinsPsuPathTokenParser.Instance.GetEnumValue<RobbinsPsuSensorType>(data.DevicePathToken))
            {
                case RobbinsPsuSensorType.ColorToSet:
                    this.color = data.Data.ConvertDoubleFromBytes();
                    break;
                case RobbinsPsuSensorType.Brightness:
                    this.brightness = data.Data.ConvertDoubleFromBytes();
                    break;
            }
        }

        public override void SetAllLeds(RgbColor color)
        {
            // Packs the channels as 0xRRGGBB; for example red 255, green 128, blue 0 gives
            // 0xFF8000, stored as 16744448.
            this.color = (color.Red << 16) | (color.Green << 8) | color.Blue;
        }
    }
}
