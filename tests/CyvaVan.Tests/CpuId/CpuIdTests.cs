/*
 * Tests the CPUID sources by letting a RecordingVisitor collect what they report and turning each
 * item into text with `Describe`. The mock reports nothing until it is enabled. The real component
 * reads whichever FakeSdk is installed as the static `CPUIDSDK.Sdk`, which is why these tests run
 * in the "CPUIDSDK" collection. The expected strings show how raw sensor names are renamed,
 * filtered and numbered.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CpuIdWrapper.CPUID;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Module.CpuId;
using CyvaVan.Module.CpuId.Mocks;
using Xunit;

namespace CyvaVan.Tests.CpuId
{
    [Collection("CPUIDSDK")]
    public class CpuIdTests
    {
        private static readonly CpuIdDevicePathTokenParser Parser = CpuIdDevicePathTokenParser.Instance;

        /// <summary>
        /// "Type:name=value" for a reading; "Type:name" for the device's name.
        /// </summary>
        private static string Describe(DeviceCommunicationData data)
        {
            // The name entry of a device prints its device type; a reading prints its sensor type.
            // Invariant formatting keeps "3.1" with a dot under any culture.
            var sensor = Parser.GetEnumValue<CpuIdDeviceSensorType>(data.DevicePathToken);
            return sensor == CpuIdDeviceSensorType.DeviceName
                ? $"{Parser.GetEnumValue<CpuIdDeviceType>(data.DevicePathToken)}:{data.Data.ConvertStringFromBytes()}"
                : FormattableString.Invariant($"{sensor}:{data.Data.ConvertNameFromBytes<float>()}={data.Data.ConvertFloatFromBytes()}");
        }

        [Fact]
        public async Task MockReportsBoardAndProcessorReadingsThatChangeOnceEnabled()
        {
            var mock = new CpuIdComponentMock();
            var visitor = new RecordingVisitor();

            // Before `Enabled` is set, a visit yields nothing.
            await mock.Accept(visitor);
            Assert.Empty(visitor.Visits);

            mock.Enabled = true;
            await mock.Accept(visitor);
            // Two visits after enabling give four arrays, the board and then the processor for
            // each visit. Items 1 and 3 are the processor's first and second readings.
            await mock.Accept(visitor);

            Assert.Equal(4, visitor.Visits.Count);
            var board = visitor.Visits[0];
            // Every board item carries serial "0" and product id "cpuid".
            Assert.All(board, d => Assert.Equal("0", d.DeviceInfo.SerialNumber));
            Assert.All(board, d => Assert.Equal("cpuid", d.DeviceInfo.DeviceTypeInfo.Pid));
            Assert.Equal("MainBoard:Test Board", Describe(board[0]));
            var processor = visitor.Visits[1].Select(Describe).ToList();
            Assert.Equal("Processor:Test Processor", processor[0]);
            Assert.StartsWith("Temperature:Package #1=", processor[1]);
            float temperature = visitor.Visits[1][1].Data.ConvertFloatFromBytes();
            Assert.InRange(temperature, 40, 50);
            Assert.NotEqual(temperature, visitor.Visits[3][1].Data.ConvertFloatFromBytes());
        }

        [Fact]
        public async Task ComponentReadsEachDeviceThroughTheStrategyOfItsClass()
        {
            var visitor = new RecordingVisitor();
            // With no FakeSdk installed, the component reports nothing.
            await new CpuIdComponent().Accept(visitor);
            Assert.Empty(visitor.Visits);

            using (var sdk = new FakeSdk())
            {
                // The board's readings are expected back renamed and reordered as fans, then
                // temperatures, then voltages. The +12V reading is dropped.
                sdk.Devices.Add((CpuIdDeviceType.MainBoard, "Board", new[]
                {
                    (SensorClass.wscSensorClassVoltage, "+12V", 12.1f),
                    (SensorClass.wscSensorClassVoltage, "VBAT", 3.1f),
                    (SensorClass.wscSensorClassVoltage, "CPU VCORE", 1.2f),
                    (SensorClass.wscSensorClassFan, "FANIN0", 900f),
                    (SensorClass.wscSensorClassFan, "FANIN1", 1000f),
                    (SensorClass.wscSensorClassTemperature, "SYSTIN", 30f),
                }));
                // The memory module produces no visit of its own, which is why only two visits are
                // expected.
                sdk.Devices.Add((CpuIdDeviceType.MemoryModule, "Module", new[] { (SensorClass.wscSensorClassTemperature, "Temp", 30f) }));
                sdk.Devices.Add((CpuIdDeviceType.Processor, "Processor", new[]
                {
                    (SensorClass.wscSensorClassLoad, "CPU #0", 10f),
                    (SensorClass.wscSensorClassLoad, "UC", 12f),
                    (SensorClass.wscSensorClassTemperature, "Core 1", 40f),
                    (SensorClass.wscSensorClassTemperature, "Package", 45f),
                    (SensorClass.wscSensorClassTemperature, "Core 0", 41f),
                }));

                await new CpuIdComponent().Accept(visitor);
            }

            Assert.Equal(2, visitor.Visits.Count);
            Assert.Equal(new[] { "MainBoard:Board", "Fan:Fan #1=900", "Fan:Fan #2=1000", "Temperature:Temp #1=30", "Voltage:VBat=3.1", "Voltage:VCPU=1.2" }, visitor.Visits[0].Select(Describe));
            // The "CPU #0" load is dropped and "UC" is reported as Load. Core names follow the
            // order of the readings, not the numbers in them: "Core 1" becomes Core #1 and the
            // later "Core 0" becomes Core #2.
            Assert.Equal(new[] { "Processor:Processor", "Temperature:Core #1=40", "Temperature:Package #2=45", "Temperature:Core #2=41", "Load:Load=12" }, visitor.Visits[1].Select(Describe));
            // The processor is at index 2 of the SDK's devices, and its serial is expected to be
            // "2".
            Assert.Equal("2", visitor.Visits[1][0].DeviceInfo.SerialNumber);
        }

        [Fact]
        public async Task CoresAreNumberedInTheirOrderPastNine()
        {
            var visitor = new RecordingVisitor();
            using (var sdk = new FakeSdk())
            {
                // Eleven readings run from "Core 0" to "Core 10", each valued at its index.
                sdk.Devices.Add((CpuIdDeviceType.Processor, "Processor", Enumerable.Range(0, 11).Select(i => (SensorClass.wscSensorClassTemperature, $"Core {i}", (float)i)).ToArray()));

                await new CpuIdComponent().Accept(visitor);
            }

            // The output numbers them #1 to #11 in the order given, so "Core 10" is not sorted as
            // text between "Core 1" and "Core 2". `Skip(1)` passes over the device's name entry.
            Assert.Equal(Enumerable.Range(0, 11).Select(i => $"Temperature:Core #{i + 1}={i}"), visitor.Visits.Single().Skip(1).Select(Describe));
        }
    }
}
