/*
 * Simulates a power supply without hardware. GetDeviceData reports both temperatures, the fan's
 * speed and mode, the OCP flag, the input voltage, then the voltage, current and power of each
 * rail, and finally their total. ProcessControlData changes the fan mode, the manual fan power or
 * the OCP flag. In every mode except Manual the fan follows the Quiet curve on the first
 * temperature; Manual holds the stored power.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.HidDevices.Mocks;

namespace CyvaVan.Module.HidDevices.HXPowerSupplyUnit
{
    /// <summary>
    /// A simulated power supply: three output rails, two temperatures, and a fan that follows the
    /// supply's temperature in normal mode and holds the requested power in manual mode.
    /// </summary>
    internal class HXPowerSupplyUnitMock : FakeHidDevice
    {
        /// <summary>
        /// The instance index picks a product ID cyclically; for example index 7 gives "1c04".
        /// </summary>
        private static readonly string[] Pids = { "1c03", "1c04", "1c05", "1c06", "1c07", "1c08" };
        /// <summary>
        /// Both tables are indexed by the rail's enum value, so every PowerSupplyUnitPageAddress
        /// value must lie in 0 to 2.
        /// </summary>
        private static readonly double[] RailVoltages = { 12.0, 5.0, 3.3 };
        private static readonly double[] RailCurrents = { 20.0, 6.0, 4.0 };

        private readonly BarbudaTempSimulator temperature = new BarbudaTempSimulator(true, 35.0);
        private readonly BarbudaTempSimulator hotSpot = new BarbudaTempSimulator(true, 42.0);
        private readonly BarbudaFanSimulator fan = new BarbudaFanSimulator(true, 0);
        private PowerSupplyUnitNativeFanModeType fanMode;
        /// <summary>
        /// Kept across mode changes, and it reaches the fan only while the mode is Manual.
        /// </summary>
        private byte manualPower = 40;
        private bool ocpEnabled;

        public HXPowerSupplyUnitMock(int index)
            : base(new DeviceInstance(Pids[index % Pids.Length], "1b1c", index.ToString()))
        {
            // Starts in Normal mode, so the fan follows the Quiet curve.
            this.SetFanMode(PowerSupplyUnitNativeFanModeType.Normal);
        }

        public override IEnumerable<DeviceCommunicationData> GetDeviceData()
        {
            var factory = new DeviceCommunicationDataFactory(this.Instance, PowerSupplyUnitPathTokenParser.Instance);
            yield return factory.CreateData(this.temperature.Temperature, PowerSupplyUnitSensorType.Temp1);
            yield return factory.CreateData(this.hotSpot.Temperature, PowerSupplyUnitSensorType.Temp2);
            yield return factory.CreateData((double)this.fan.Speed, PowerSupplyUnitSensorType.FanSpeed);
            yield return factory.CreateData(this.fanMode, PowerSupplyUnitSensorType.FanMode);
            yield return factory.CreateData(this.ocpEnabled, PowerSupplyUnitSensorType.OCPMode);
            yield return factory.CreateData(DeviationGenerator.Generate(230.0, 0.01), PowerSupplyUnitSensorType.InputVoltage);

            // Each rail's power uses the same generated voltage and current it reports, so the
            // total equals the sum of the rail powers reported in the same pass.
            double total = 0;
            foreach (PowerSupplyUnitPageAddress rail in EnumsUtil.GetAllValuesEnum<PowerSupplyUnitPageAddress>())
            {
                double voltage = DeviationGenerator.Generate(RailVoltages[(int)rail], 0.01);
                double current = DeviationGenerator.Generate(RailCurrents[(int)rail]);
                total += voltage * current;
                yield return factory.CreateData(voltage, PowerSupplyUnitSensorType.OutputVoltage, rail);
                yield return factory.CreateData(current, PowerSupplyUnitSensorType.OutputCurrent, rail);
                yield return factory.CreateData(voltage * current, PowerSupplyUnitSensorType.OutputPower, rail);
            }

            // Yielded last, after every rail is generated; a consumer that stops enumerating early
            // never receives it.
            yield return factory.CreateData(total, PowerSupplyUnitSensorType.PowerOutTotal);
        }

        /// <summary>
        /// The fan mode (an int), the fan power in percent (a byte), and OCP on or off.
        /// </summary>
        public override void ProcessControlData(DeviceCommunicationData data)
        {
            switch (PowerSupplyUnitPathTokenParser.Instance.GetEnumValue<PowerSupplyUnitControllerType>(data.DevicePathToken))
            {
                case PowerSupplyUnitControllerType.FanMode:
                    this.SetFanMode(data.Data.ConvertEnumFromBytes<PowerSupplyUnitNativeFanModeType>());
                    break;
                case PowerSupplyUnitControllerType.FanPower:
                    this.manualPower = data.Data.ConvertByteFromBytes();
                    // Reapplies the current mode, so a new power takes effect at once in Manual
                    // mode and is only stored in any other mode.
                    this.SetFanMode(this.fanMode);
                    break;
                case PowerSupplyUnitControllerType.OCPMode:
                    // Any nonzero byte turns OCP on.
                    this.ocpEnabled = data.Data.ConvertByteFromBytes() != 0;
                    break;
            }
        }

        public override void SetAllFans100Percents()
        {
            // Stored as the manual power, so a later switch back to Manual also holds 100.
            this.manualPower = 100;
            this.SetFanMode(PowerSupplyUnitNativeFanModeType.Manual);
        }

        private void SetFanMode(PowerSupplyUnitNativeFanModeType mode)
        {
            this.fanMode = mode;
            if (mode == PowerSupplyUnitNativeFanModeType.Manual)
            {
                this.fan.Power = this.manualPower;
            }
            else
            {
                // The curve reads the first temperature, not the hot-spot one.
                this.fan.SetPresetData(this.temperature, BarbudaAntiguaCommunicationDataHelper.PointsToBarbudaPresetData(BarbudaCoolerPoints.Quiet));
            }
        }
    }
}
