/*
 * Tests the DRAM module against two back ends: a built-in component mock, and a FakeSdk that
 * supplies the chipset name, part numbers, slot map and register reads and records every write.
 * Each test sets up these inputs, drives DramComponent or a single RGB PRO device, then checks
 * what the RecordingVisitor saw and which bytes were written. Each FakeSdk lives in a using block
 * and is disposed before the test ends. The last test needs no SDK and times DramSyncDelayHelper
 * with a stopwatch.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.Dram;
using CyvaVan.Module.Dram.Mocks;
using CyvaVan.Module.Dram.Sync;
using CyvaVan.Tests.CpuId;
using Xunit;

namespace CyvaVan.Tests.Dram
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests do not run at the same
    /// time as other tests of the CPUIDSDK collection.
    /// </summary>
    [Collection("CPUIDSDK")]
    public class DramTests
    {
        /// <summary>
        /// In the component scan below this part number yields no LED entry; the RGB PRO tests
        /// build DramRgbProLedDevice for it directly.
        /// </summary>
        private const string RgbProPart = "CMW16GX4M2C3200C16";

        /// <summary>
        /// Used both to create control tokens and to read sensor and LED types back out of path
        /// tokens.
        /// </summary>
        private static readonly DramPathTokenParser Parser = DramPathTokenParser.Instance;

        /// <summary>
        /// The RGB PRO device info block: product 0x0101, bootloader 1.2.3, application 2.5.7.
        /// Its checksum (CRC-8, polynomial 7) is 0xED.
        /// </summary>
        private static readonly byte[] RgbProInfo = new byte[] { 0, 0, 0x01, 0x01, 2, 1, 3, 0, 5, 2, 7, 0 }.Concat(new byte[18]).ToArray();

        [Fact]
        public async Task MockReportsItsModulesOnceEnabledAndTakesLedRequestsForThem()
        {
            var mock = new DramComponentMock();
            var visitor = new RecordingVisitor();
            // The mock reports nothing until Enabled is set, so this first Accept leaves Visits
            // empty.
            await mock.Accept(visitor);
            Assert.Empty(visitor.Visits);

            mock.Enabled = true;
            await mock.Accept(visitor);

            // Visits holds one batch per visit; flattened, it gives six readings in report order:
            // two dramled modules first, then four dram sensors.
            var data = visitor.Visits.SelectMany(v => v).ToList();
            Assert.Equal(new[] { "dramled", "dramled", "dram", "dram", "dram", "dram" }, data.Select(d => d.DeviceInfo.DeviceTypeInfo.Pid));
            // Index 1 is the second LED module's name; index 3 is a temperature sensor whose value
            // must lie between 23 and 27 inclusive.
            Assert.Equal("Elmetec CMU04MG7053D-1", data[1].Data.ConvertStringFromBytes());
            Assert.Equal(DramSensorType.Temperature, Parser.GetEnumValue<DramSensorType>(data[3].DevicePathToken));
            Assert.Equal("Temp #1", data[3].Data.ConvertNameFromBytes<float>());
            Assert.InRange(data[3].Data.ConvertFloatFromBytes(), 23f, 27f);

            // Mode and brightness are read only for the module whose part number the request names.
            var module = new DeviceInstance("dramled", "1b1c", "CMU04MG7053D-1");
            var token = Parser.CreateToken(DramControllerType.DDR4);
            // For the named module the data must have two bytes, mode then value; the one-byte
            // request for that module throws IndexOutOfRangeException because the second byte is
            // read, while the one-byte request for part "other" returns normally.
            await mock.ProcessControlData(new DeviceCommunicationData(module, token, new byte[] { (byte)DramLedMode.Brightness, 50 }));
            await Assert.ThrowsAsync<IndexOutOfRangeException>(() => mock.ProcessControlData(new DeviceCommunicationData(module, token, new byte[1])));
            await mock.ProcessControlData(new DeviceCommunicationData(new DeviceInstance("dramled", "1b1c", "other"), token, new byte[1]));
        }

        [Fact]
        public async Task ComponentMakesLedDevicesByPartNumberInTheChipsetsSlotOrder()
        {
            var visitor = new RecordingVisitor();
            using (var sdk = new FakeSdk())
            {
                // X370 orders slots 1, 2 and 3 as 2, 1 and 3; controllers answer from 0x5A on.
                sdk.SouthBridge = "X370";
                sdk.PartNumbers = new[] { "CMR16GX4M2C3000C15", "CMU16GX4M2A2666C16", RgbProPart };
                sdk.SlotsConfig[2] = 0b1110;
                // Register 0xA1 reads 0 only at addresses 0x5A and above; every other read returns
                // null.
                sdk.Read = (address, register) => address >= 0x5A && register == 0xA1 ? (byte?)0 : null;

                await new DramComponent(null).Accept(visitor);

                var names = visitor.Visits.SelectMany(v => v).ToList();
                // In X370 order the second part (CMU) comes before the first (CMR), the third part
                // gets no entry, and the indexes 0 and 1 follow the slot order, not the part list.
                Assert.Equal(new[] { "Test CMU16GX4M2A2666C16", "Test CMR16GX4M2C3000C15" }, names.Select(d => d.Data.ConvertStringFromBytes()));
                Assert.Equal(new[] { DramLedType.SingleColor, DramLedType.Rgb }, names.Select(d => Parser.GetEnumValue<DramLedType>(d.DevicePathToken)).ToArray());
                Assert.Equal(new[] { 0, 1 }, names.Select(d => d.DeviceInfo.Index));
                // The RGB module took the first controller that answered; not overheated, it is
                // set to full brightness there.
                Assert.Contains(sdk.Writes, w => w.Address == 0x5A && w.Data.SequenceEqual(new byte[] { 169, 1, 170, 1, 166, 0 }));
            }
        }

        [Fact]
        public async Task ASkippedRgbProModuleKeepsItsSlotAndAddressAndAShortSlotMapEndsTheScan()
        {
            using (var sdk = new FakeSdk())
            {
                sdk.SouthBridge = "X370";
                sdk.PartNumbers = new[] { RgbProPart, "CMR16GX4M2C3000C15" };
                sdk.SlotsConfig[2] = 0b0011;
                sdk.Read = (address, register) => register == 0xA1 ? (byte?)0 : null;

                await new DramComponent(null).Accept(new RecordingVisitor());

                // Here every address answers and the RGB PRO part sits first, yet 0x59 is the only
                // address written, so the skipped module's place still shifted the CMR module's
                // address.
                Assert.Equal(new[] { 0x59 }, sdk.Writes.Select(w => w.Address).Distinct());
            }

            var visitor = new RecordingVisitor();
            using (var sdk = new FakeSdk())
            {
                sdk.SouthBridge = "X370";
                sdk.PartNumbers = new[] { "CMR16GX4M2C3000C15" };
                sdk.Read = (address, register) => register == 0xA1 ? (byte?)0 : null;

                // SlotsConfig is left as FakeSdk builds it. Wrapping Accept in Task.Run with a
                // ten-second Wait turns a hanging scan into a failed assertion, and the scan must
                // report nothing.
                Assert.True(Task.Run(() => new DramComponent(null).Accept(visitor)).Wait(TimeSpan.FromSeconds(10)));
            }

            Assert.Empty(visitor.Visits.SelectMany(v => v));
        }

        /// <summary>
        /// A request's task ends once its modules are written, so a failed write reaches the
        /// caller and the effect's sync starts only then.
        /// </summary>
        [Fact]
        public async Task SingleLedRequestIsWrittenBeforeItsTaskEnds()
        {
            using (var sdk = new FakeSdk())
            {
                sdk.PartNumbers = new[] { "CMU16GX4M2A2666C16" };
                sdk.SlotsConfig[2] = 0b0001;
                sdk.Read = (address, register) => register == 0xA1 ? (byte?)0 : null;
                var component = new DramComponent(null);
                // The scan runs first so that the component knows the module before any request
                // names it.
                await component.Accept(new RecordingVisitor());

                var module = new DeviceInstance("dramled", "1b1c", "0");
                var settings = new DramLedSyncSetSettings(new SensorInstance(module, "LED #1")) { Mode = DramLedMode.Pulse, LedSyncDelay = DramLedSyncDelay.Long };
                await component.ProcessControlData(DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(settings, module, DramLedType.Single));
                // This is checked straight after the await with no waiting, so the write must
                // already be recorded when the request's task ends.
                Assert.Contains(sdk.Writes, w => w.Data.SequenceEqual(new byte[] { 164, 10, 165, 10 }));

                settings.Mode = DramLedMode.Static;
                await component.ProcessControlData(DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(settings, module, DramLedType.Single));
                // After switching to Static, the last write made is a two-byte one.
                Assert.Equal(new byte[] { 160, 0 }, sdk.Writes.Last().Data);
            }
        }

        [Theory]
        [InlineData(0xED, true)]
        [InlineData(0xEC, false)]
        public async Task RgbProModuleReportsItsVersionsOnlyWhenTheInfoChecksumMatches(byte deviceChecksum, bool reported)
        {
            var visitor = new RecordingVisitor();
            using (var sdk = new FakeSdk())
            {
                sdk.PartNumbers = new[] { RgbProPart };
                int position = 0;
                // position walks through RgbProInfo one byte per GetBinaryData read, and a
                // GetChecksum read sets it back to 0, so a later read of the block starts at its
                // first byte. Any other command reads as null.
                sdk.Read = (address, register) =>
                {
                    switch ((DramRgbProCommand)register)
                    {
                        case DramRgbProCommand.GetBinaryData:
                            return RgbProInfo[position++];
                        case DramRgbProCommand.GetChecksum:
                            position = 0;
                            return deviceChecksum;
                        default:
                            return null;
                    }
                };

                await new DramRgbProLedDevice(0, new DramAddress(0, 0x58), 0, 0).Accept(visitor, false);

                // Before any binary read, the first two writes ask for the device info and then
                // start the binary block.
                Assert.Equal(new byte[] { (byte)DramRgbProCommand.GetDeviceInfo, 0 }, sdk.Writes[0].Data);
                Assert.Equal(new byte[] { (byte)DramRgbProCommand.BinaryStart, 0 }, sdk.Writes[1].Data);
            }

            var data = visitor.Visits.Single();
            Assert.Equal("VENGEANCE RGB PRO", data[0].Data.ConvertStringFromBytes());
            // With 0xED, the application version 2.5.7 and then the bootloader version 1.2.3
            // follow the name; with 0xEC only the name is reported.
            Assert.Equal(reported ? new[] { "2.5.7", "1.2.3" } : new string[0], data.Skip(1).Select(d => d.Data.ConvertStringFromBytes()));
            if (reported)
            {
                Assert.Equal(DramSensorType.DramRgbProBootloaderVersion, Parser.GetEnumValue<DramSensorType>(data[2].DevicePathToken));
            }
        }

        [Fact]
        public async Task RgbProTimeSyncCarriesTheTimersHighBitsInTheCommandByte()
        {
            using (var sdk = new FakeSdk())
            {
                sdk.PartNumbers = new[] { RgbProPart };
                var device = new DramRgbProLedDevice(0, new DramAddress(0, 0x59), 0, 0);

                await device.StartSync(() => 0x1234);
                await device.Sync(() => 0x5ABC);

                // The second byte of each write is the timer's low byte (0x34 from 0x1234, 0xBC
                // from 0x5ABC); the first byte holds the command together with the timer's higher
                // bits.
                Assert.Equal(new[] { new byte[] { 0xC2, 0x34 }, new byte[] { 0xFA, 0xBC } }, sdk.Writes.Select(w => w.Data));
            }
        }

        [Fact]
        public async Task SyncDelayGrowsWithTheModulesPlaceAndIsCappedByTheEffectTiming()
        {
            // NO_DELAY must return an already completed task, so it is checked without timing.
            Assert.True(DramSyncDelayHelper.Delay(new DramSyncDelayParameters(DramLedSyncDelay.NO_DELAY, 4, 3, 0)).IsCompleted);
            // Two steps of the short delay (150 ms).
            Assert.InRange(await Measure(new DramSyncDelayParameters(DramLedSyncDelay.SHORT, 4, 2, 0)), 290, 2000);
            // The long delay (900 ms) capped to timing / modules / 2 = 100 ms.
            Assert.InRange(await Measure(new DramSyncDelayParameters(DramLedSyncDelay.LONG, 2, 1, 400)), 90, 800);
        }

        private static async Task<long> Measure(DramSyncDelayParameters parameters)
        {
            // Wall-clock time of one awaited Delay, in whole milliseconds.
            var watch = Stopwatch.StartNew();
            await DramSyncDelayHelper.Delay(parameters);
            return watch.ElapsedMilliseconds;
        }
    }
}
