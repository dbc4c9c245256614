/*
 * Checks the HID device layer through its byte-level builders and parsers, its fake power supply,
 * cooler and Barbuda units, and its colour and PWM tables. Builder tests read the first bytes of a
 * 63-byte output report, and reply tests wrap hand-made input bytes. Device tests send control
 * requests to a mock component and then read its sensors back through Read. Read runs one Accept
 * pass with RecordingVisitor and keeps only one device's readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Module.HidDevices;
using CyvaVan.Module.HidDevices.Antigua.Definitions;
using CyvaVan.Module.HidDevices.Antigua.Device;
using CyvaVan.Module.HidDevices.Barbuda.Core;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using CyvaVan.Module.HidDevices.Barbuda.Device;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.Coolit;
using CyvaVan.Module.HidDevices.Coolit.ManualUpdate;
using CyvaVan.Module.HidDevices.Coolit.RegistryUtils;
using CyvaVan.Module.HidDevices.Mocks;
using CyvaVan.Module.ProDevices;
using Xunit;

namespace CyvaVan.Tests.HidDevices
{
    public class HidDevicesTests
    {
        /// <summary>
        /// Collects every batch handed to Visit, in arrival order, so one Accept pass can be
        /// inspected afterwards; it supplies no settings.
        /// </summary>
        private class RecordingVisitor : ISensorVisitor
        {
            public List<DeviceCommunicationData> Data { get; } = new List<DeviceCommunicationData>();

            public IReadableSettings Settings => null;

            public void Visit(DeviceCommunicationData[] communicationData)
            {
                this.Data.AddRange(communicationData);
            }
        }

        /// <summary>
        /// Keeps only the readings whose DeviceInfo equals the given instance, so a test on a mock
        /// holding several devices sees just one of them. An instance that matches nothing gives an
        /// empty list, and a later Single then throws.
        /// </summary>
        private static async Task<List<DeviceCommunicationData>> Read(IDeviceComponent component, DeviceInstance device)
        {
            var visitor = new RecordingVisitor();
            await component.Accept(visitor);
            return visitor.Data.Where(d => d.DeviceInfo == device).ToList();
        }

        [Fact]
        public void BarbudaFanCommandsPutCodeIndexAndValueHighByteFirst()
        {
            // The command code comes first, then the fan index, then the value; speed 1500 is
            // 0x05DC and goes out as 0x05, 0xDC, high byte first.
            var power = BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_POWER).SetFanIndex(BarbudaFanIndexType.Index3).SetValue(70);
            var speed = BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_SPEED).SetFanIndex(BarbudaFanIndexType.Index1).SetFanSpeed(1500);
            // The temperature is sent in whole hundredths: 25.347 gives 2534.7, which is cut to
            // 2534 = 0x09E6, so the bytes are 0x09, 0xE6.
            var temp = BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_EXTERNAL_TEMP).SetFanIndex(BarbudaFanIndexType.Index0).SetExternalTemperature(25.347);

            Assert.Equal(63, power.BufferData.Length);
            // Power takes a single value byte, 70 after code 0x23 and index 3, and carries a Delay
            // of 45, while the temperature command carries none.
            Assert.Equal(new byte[] { 0x23, 3, 70, 0 }, power.BufferData.Take(4));
            Assert.Equal(45, power.Delay);
            Assert.Equal(new byte[] { 0x24, 1, 0x05, 0xDC }, speed.BufferData.Take(4));
            Assert.Equal(new byte[] { 0x26, 0, 0x09, 0xE6 }, temp.BufferData.Take(4));
            Assert.Equal(0, temp.Delay);
        }

        [Fact]
        public void BarbudaAndAntiguaLedCommandsAddressStripLedAndColour()
        {
            var barbuda = BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_RGB_VALUE).SetLedStripeIndex(BarbudaLedStripIndexType.Second).SetValue(4).SetRGBColor(1, 2, 3);
            var antigua = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_BRIGHTNESS).SetLedStripeIndex(AntiguaLedStripIndexType.Port2).SetValue(80);

            // The Barbuda LED report is code 0x31, strip Second as 1, LED 4, then red, green and
            // blue; Antigua's Port2 is also sent as 1.
            Assert.Equal(new byte[] { 0x31, 1, 4, 1, 2, 3, 0 }, barbuda.BufferData.Take(7));
            Assert.Equal(new byte[] { 0x39, 1, 80, 0 }, antigua.BufferData.Take(4));
            // Delays differ by command and by device, so changing one command's delay must leave
            // the others as asserted.
            Assert.Equal(25, antigua.Delay);
            Assert.Equal(50, AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_TRIGGER).Delay);
            Assert.Equal(245, BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_TRIGGER).Delay);
        }

        [Fact]
        public void BarbudaRepliesGiveStatusMasksAndValuesLowByteFirst()
        {
            // Byte 0 is the report status; the value bytes after it are read low byte first, so
            // 0xE6, 0x09 is 0x09E6 = 2534.
            var temp = new BarbudaInputBufferData(new byte[] { 0x00, 0xE6, 0x09, 0, 0 });
            var fans = new BarbudaInputBufferData(new byte[] { 0x00, 2, 1, 0, 2, 0, 0 });
            var id = new BarbudaInputBufferData(new byte[] { 0x12, 0x01, 0x02, 0x03, 0x04 });

            // The same 2534 reads as 25.34 degrees in hundredths, 2.534 volts in thousandths, and
            // 2534 as a fan speed.
            Assert.Equal(25.34, temp.GetTempValue(), 3);
            Assert.Equal(2.534, temp.GetVoltageValue(), 3);
            Assert.Equal(2534, temp.GetFanSpeed());
            // The fan mask has one state per byte, taken from the six bytes after the status.
            Assert.Equal(new[] { 2, 1, 0, 2, 0, 0 }, fans.GetFanMask().Select(s => (int)s));
            // The device id reads bytes 1 to 4 as 0x01020304, with the first byte the highest, and
            // status byte 0x12 maps to invalid argument.
            Assert.Equal(0x01020304u, id.GetDeviceId());
            Assert.Equal(BarbudaAntiguaOutputReportStatus.STATUS_INVALID_ARGUMENT, id.GetReportStatus());
            Assert.Equal("1.2.3", id.GetThreePositionVersion().ToString());
            Assert.Equal("1.2", id.GetTwoPositionVersion().ToString());
        }

        [Fact]
        public void AntiguaRepliesGiveStripMaskAndGroupIndex()
        {
            // Status 0 is success, and the strip mask turns 1 into available and 0 into
            // unavailable, one strip per byte.
            var reply = new AntiguaInputBufferData(new byte[] { 0x00, 1, 0, 7 });

            Assert.Equal(new[] { LedStripStateCode.LED_STATE_AVAILABLE, LedStripStateCode.LED_STATE_UNAVAILABLE }, reply.GetLedStripMask());
            Assert.Equal(1, reply.GetGroupIndex());
            Assert.Equal(BarbudaAntiguaOutputReportStatus.Success, reply.GetReportStatus());
        }

        [Fact]
        public async Task FanRequestChangesTheSpeedTheFakePowerSupplyReportsNext()
        {
            // Two fake HX units are added. The test addresses the one with pid 1c04 and serial 1,
            // and uses the one with pid 1c03 and serial 0 as a control.
            var mock = new HidDeviceComponentMock();
            mock.AddFakeHXPowerSupplyUnit(2);
            var psu = new DeviceInstance("1c04", "1b1c", "1");
            var settings = new ConfigurableFanSetting { Sensor = new SensorInstance(psu, "Fan"), FanMode = ConfigurableFanMode.FanModeFixed, Percentage = 60 };

            // The helper can return several requests for one setting, so all of them are
            // processed, in order, before reading.
            foreach (var request in PSUCommunicationDataHelper.CreatePowerSupplyUnitFanCommunicationDataFromSettings(settings))
            {
                await mock.ProcessControlData(request);
            }

            var parser = PowerSupplyUnitPathTokenParser.Instance;
            var readings = await Read(mock, psu);
            var fan = readings.Single(d => parser.GetEnumValue<PowerSupplyUnitSensorType>(d.DevicePathToken) == PowerSupplyUnitSensorType.FanSpeed);
            var mode = readings.Single(d => parser.GetEnumValue<PowerSupplyUnitSensorType>(d.DevicePathToken) == PowerSupplyUnitSensorType.FanMode);
            // Fixed 60 percent should read back near 1500, within ten either way.
            Assert.InRange(fan.Data.ConvertDoubleFromBytes(), 1490, 1510);
            Assert.Equal(PowerSupplyUnitNativeFanModeType.Manual, mode.Data.ConvertEnumFromBytes<PowerSupplyUnitNativeFanModeType>());
            // The other unit must still report Normal, so the request changed only the addressed
            // device.
            var other = await Read(mock, new DeviceInstance("1c03", "1b1c", "0"));
            Assert.Equal(PowerSupplyUnitNativeFanModeType.Normal, other.Single(d => parser.GetEnumValue<PowerSupplyUnitSensorType>(d.DevicePathToken) == PowerSupplyUnitSensorType.FanMode).Data.ConvertEnumFromBytes<PowerSupplyUnitNativeFanModeType>());
        }

        [Fact]
        public async Task FakeCoolerReportsItsModelsSensorsAndTakesFanLedAndAlertRequests()
        {
            var mock = new HidDeviceComponentMock();
            // Two fake coolers; the instance with pid 0c043c and serial 1 is expected to be the
            // H100i.
            mock.AddFakeCoolitDevices(new[] { CoolitModel.H80i, CoolitModel.H100i });
            var cooler = new DeviceInstance("0c043c", "1b1c", "1");
            var parser = CoolitPathTokenParser.Instance;
            var fan = new ConfigurableFanSetting { Sensor = new SensorInstance(cooler, "Fan #3"), FanMode = ConfigurableFanMode.Fixed, Percentage = 40 };

            // Port2 is the sensor named Fan #3; fixed 40 percent should read back near 1000.
            await mock.ProcessControlData(CoolitCommunicationDataHelper.CreateFanCommunicationDataFromSettings(CoolitSensorAddress.Port2, fan));
            // Default LED settings on Port0 are expected to light the cooler green, 0x00FF00.
            await mock.ProcessControlData(CoolitCommunicationDataHelper.CreateLedCommunicationDataFromSettings(CoolitSensorAddress.Port0, CoolitLedSettings.CreateDefault(new SensorInstance(cooler, "LED #1"))));
            var readings = await Read(mock, cooler);
            var fans = readings.Where(d => parser.GetEnumValue<CoolitSensorType>(d.DevicePathToken) == CoolitSensorType.Fan).ToList();
            Func<List<DeviceCommunicationData>, RgbColor> led = r => new RgbColor(r.Single(d => parser.GetEnumValue<CoolitSensorType>(d.DevicePathToken) == CoolitSensorType.LedColor).Data);

            Assert.Equal(CoolitModel.H100i, CoolitUtils.GetModelFromPid(cooler.DeviceTypeInfo.Pid));
            // The mock is expected to give one fan reading for each fan the H100i can have.
            Assert.Equal(CoolitUtils.GetMaxSensorsCount(CoolitModel.H100i, CoolitSensorType.Fan), fans.Count);
            var third = fans.Single(d => parser.GetEnumValue<CoolitSensorAddress>(d.DevicePathToken) == CoolitSensorAddress.Port2);
            Assert.InRange(BitConverter.ToInt32(third.Data, 0), 990, 1010);
            Assert.Equal("Fan #3", CoolitUtils.GetCoolitSensorName(CoolitSensorType.Fan, CoolitSensorAddress.Port2, CoolitModel.H100i));
            Assert.Equal(new RgbColor(0x00FF00), led(readings));

            // The bulk calls act on the fake devices: afterwards every fan reads near 2500 and the
            // LED reads red.
            await mock.SetAllFans100Percents();
            await mock.SetAllLeds(null, RgbColor.RedColor);
            readings = await Read(mock, cooler);
            Assert.All(readings.Where(d => parser.GetEnumValue<CoolitSensorType>(d.DevicePathToken) == CoolitSensorType.Fan), d => Assert.InRange(BitConverter.ToInt32(d.Data, 0), 2480, 2520));
            Assert.Equal(RgbColor.RedColor, led(readings));
        }

        [Fact]
        public async Task FirmwareUpdateRunsOnTheBootloaderAndReportsProgressUntilTheDeviceReturns()
        {
            // One mock unit with serial 5, not in its bootloader, is wrapped in a pro devices
            // component whose other two members are null.
            var enumerator = new BarbudaDevicesEnumeratorMock();
            enumerator.AddMockDevice("5", false);
            var component = new ProDevicesComponent(null, null, new BarbudaDeviceComponent(enumerator));
            // Once the first opened unit enters its bootloader, the component reports it under the
            // bootloader's distinguish info with the same serial, and its only reading is version
            // 1.1.
            enumerator.OpenBarbudaDevice(0).DataWriter.EnterBootloader();
            var bootloader = new DeviceInstance(BarbudaDeviceDefinition.BootloaderDistinguishInfo, "5");
            Assert.Equal("1.1", (await Read(component, bootloader)).Single().Data.ConvertStringFromBytes());

            var visitor = new RecordingVisitor();
            // The update request names the firmware file as a string, and progress readings go to
            // the visitor.
            await component.UpdateFirmware(new DeviceCommunicationData(bootloader, BarbudaPathTokenParser.Instance.CreateToken(BarbudaControllerType.Bootloader), ByteDataSerializer.ConvertToBytes("fw.bin")), visitor);

            var progress = visitor.Data.Where(d => BarbudaPathTokenParser.Instance.GetEnumValue<BarbudaAntiguaFirmwareUpdateProgressType>(d.DevicePathToken) == BarbudaAntiguaFirmwareUpdateProgressType.PercentsCompleted).Select(d => d.Data.ConvertIntFromBytes()).ToList();
            // Progress must rise in steps of five from 5 to 100, twenty readings with none
            // repeated or skipped.
            Assert.Equal(Enumerable.Range(1, 20).Select(i => i * 5), progress);
            // Afterwards the unit is back as a normal device and no bootloader device remains.
            Assert.Equal(1, enumerator.DevicesCount);
            Assert.Equal(0, enumerator.BootloaderDevicesCount);
        }

        [Theory]
        [InlineData(20, 0, 0, 255)]
        [InlineData(35, 128, 0, 128)]
        [InlineData(45, 255, 128, 0)]
        [InlineData(60, 255, 255, 0)]
        public void CoolitLedColourFollowsTemperatureBetweenThreeStops(double temp, byte red, byte green, byte blue)
        {
            // The stops at 30, 40 and 50 degrees are blue, red and yellow. 20 is below the first
            // stop and gives blue, and 60 is above the last and gives yellow. 35 lies halfway from
            // blue to red, so red and blue are 127.5 each, expected as 128. 45 lies halfway from
            // red to yellow, so green is 127.5, expected as 128.
            var settings = new CoolitLedSettings
            {
                Temperatures = new List<double> { 30, 40, 50 },
                Colors = new List<RgbColor> { new RgbColor(0, 0, 255), new RgbColor(255, 0, 0), new RgbColor(255, 255, 0) },
            };

            Assert.Equal(new RgbColor(red, green, blue), CoolitLedColorInterpolator.Interpolate(settings, temp));
        }

        [Theory]
        [InlineData(GrowlerMatrixType.Gpu, 70, 52, 60)]
        [InlineData(GrowlerMatrixType.Gpu, 30, 63, 100)]
        [InlineData(GrowlerMatrixType.Cpu, 54.9, 44, 40)]
        [InlineData(GrowlerMatrixType.GpuTi, 82, 57, 79)]
        public void GrowlerPwmIsTheHigherRowReachedByCpuOrGpu(GrowlerMatrixType matrix, double cpu, double gpu, byte pwm)
        {
            // Each matrix type builds its own table. The expected PWM is the one for whichever of
            // the CPU and GPU temperatures reaches the higher row; for example, GPU 63 beats CPU
            // 30 to give 100.
            Assert.Equal(pwm, GrowlerPwmTable.CreateTable(matrix).CalcFanPwm(cpu, gpu));
        }

        [Fact]
        public void GrowlerFailsafeTableHoldsTemperaturesThenPwmsOnlyForNewerGpus()
        {
            // The plain Gpu table has no failsafe data. GpuV2 gives fourteen bytes: seven rising
            // temperatures from 30 to 45, then seven PWMs from 40 to 100.
            Assert.Null(GrowlerPwmTable.CreateTable(GrowlerMatrixType.Gpu).GetFailsafeData());
            Assert.Equal(new byte[] { 30, 33, 36, 39, 41, 43, 45, 40, 48, 60, 68, 76, 81, 100 }, GrowlerPwmTable.CreateTable(GrowlerMatrixType.GpuV2).GetFailsafeData());
        }
    }
}
