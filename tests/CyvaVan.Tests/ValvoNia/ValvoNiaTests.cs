/*
 * Tests the Pro command buffers and the fake cooler component. The first test writes fields into a
 * request buffer, then builds a reply by putting a two-byte Luid after the command byte, and reads
 * the fields back at fixed offsets. The mock tests add fake coolers and read every sensor through
 * a visitor that records what the component hands it. They then send control requests made of a
 * path token and a payload, and read again to see the change. Request, Value and Read keep token
 * building, lookup and collection in one place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Module.ValvoNia.AsetekPro;
using CyvaVan.Module.ValvoNia.Mocks;
using Xunit;

namespace CyvaVan.Tests.ValvoNia
{
    public class ValvoNiaTests
    {
        /// <summary>
        /// One parser both builds request tokens and decodes the sensor type from reading tokens.
        /// </summary>
        private static readonly ValvoNiaPathTokenParser Parser = ValvoNiaPathTokenParser.Instance;

        [Fact]
        public void ProRequestFieldsComeBackFromTheEchoedReply()
        {
            var request = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetExternalTemperature);
            request.Add(true);
            request.Add((ushort)1500);
            // Offsets in the reply: command at 0, Luid at 1–2, the bool at 3, the ushort at 4–5,
            // and the value at 6, which the test reads back as a single.
            request.Add(41.5);

            // The cooler echoes the command, puts its Luid next and then the request's fields.
            var reply = new ValvoNiaProInputBuffer(new byte[] { request.Data[0], 0x34, 0x12 }.Concat(request.Data.Skip(1)).ToArray());

            Assert.Equal((byte)ValvoNiaProCommand.SetExternalTemperature, request.Data[0]);
            Assert.Equal(ValvoNiaProCommand.SetExternalTemperature, reply.Command);
            // Bytes 0x34 then 0x12 read as 0x1234, so the Luid is little-endian.
            Assert.Equal(0x1234, reply.Luid);
            Assert.True(reply.GetBoolean(3));
            Assert.Equal(1500, reply.GetUInt16(4));
            Assert.Equal(41.5f, reply.GetSingle(6));
        }

        [Fact]
        public async Task PumpRequestChangesWhatTheFakeCoolerReportsNext()
        {
            var mock = new ValvoNiaComponentMock();
            mock.AddFakeDevices(1);
            // The first read only finds the cooler, and the second takes the pump speed before any
            // request, as the baseline.
            var cooler = (await Read(mock)).First().DeviceInfo;
            var quietPump = Value(await Read(mock), ValvoNiaSensorType.PumpRpm).ConvertUInt16FromBytes();

            await mock.ProcessControlData(Request(cooler, ValvoNiaControllerType.PumpMode, (byte)ValvoNiaPumpMode.Performance));

            // After the switch to performance mode, the next read must report a higher pump speed
            // than the baseline.
            Assert.True(Value(await Read(mock), ValvoNiaSensorType.PumpRpm).ConvertUInt16FromBytes() > quietPump);
        }

        [Fact]
        public async Task FakeCoolersTakeFanAndLedRequestsOnlyForThemselves()
        {
            var mock = new ValvoNiaComponentMock();
            mock.AddFakeDevices(1);
            mock.AddFakeDevices_v2(1);
            var coolers = (await Read(mock)).Select(d => d.DeviceInfo).Distinct().ToList();
            // Distinct keeps the order devices were first seen, so the original fake comes first
            // and the _v2 one second.
            Assert.Equal(new[] { "0c02", "0c08" }, coolers.Select(c => c.DeviceTypeInfo.Pid));

            await mock.ProcessControlData(Request(coolers[0], ValvoNiaControllerType.FanRpm, ByteDataSerializer.ConvertToBytes(1234)));
            await mock.ProcessControlData(Request(coolers[0], ValvoNiaControllerType.Led, new RgbColor(1, 2, 3).ToByteArray()));
            var readings = await Read(mock);

            Assert.Equal(1234, Value(readings, ValvoNiaSensorType.FanRpm, coolers[0]).ConvertUInt16FromBytes());
            Assert.Equal(new byte[] { 1, 2, 3 }, Value(readings, ValvoNiaSensorType.LedColor, coolers[0]));
            // The fan speed sent to the first cooler must not appear on the second.
            Assert.NotEqual(1234, Value(readings, ValvoNiaSensorType.FanRpm, coolers[1]).ConvertUInt16FromBytes());

            // All fans go to full first and only the second cooler is then set to quiet, so any
            // gap in speed comes from that mode.
            await mock.SetAllFans100Percents();
            await mock.ProcessControlData(Request(coolers[1], ValvoNiaControllerType.FanMode, (byte)ValvoNiaFanMode.Quiet));
            readings = await Read(mock);

            Assert.True(Value(readings, ValvoNiaSensorType.FanRpm, coolers[0]).ConvertUInt16FromBytes() > Value(readings, ValvoNiaSensorType.FanRpm, coolers[1]).ConvertUInt16FromBytes());
        }

        private static DeviceCommunicationData Request(DeviceInstance cooler, ValvoNiaControllerType controller, params byte[] data)
        {
            // The token names only the controller type, and the cooler travels beside it; params
            // lets a single byte or a whole array be passed.
            return new DeviceCommunicationData(cooler, Parser.CreateToken(controller), data);
        }

        private static byte[] Value(IEnumerable<DeviceCommunicationData> readings, ValvoNiaSensorType sensor, DeviceInstance? cooler = null)
        {
            // Single throws unless exactly one reading matches, so leaving out the cooler is only
            // valid when one device reports that sensor.
            return readings.Single(d => (cooler == null || d.DeviceInfo == cooler.Value) && Parser.GetEnumValue<ValvoNiaSensorType>(d.DevicePathToken) == sensor).Data;
        }

        private static async Task<List<DeviceCommunicationData>> Read(IDeviceComponent component)
        {
            // The component may call Visit more than once, and the visitor appends every batch, so
            // Readings holds the whole pass.
            var visitor = new RecordingVisitor();
            await component.Accept(visitor);
            return visitor.Readings;
        }

        private class RecordingVisitor : ISensorVisitor
        {
            public List<DeviceCommunicationData> Readings { get; } = new List<DeviceCommunicationData>();

            public IReadableSettings Settings => null;

            public void Visit(DeviceCommunicationData[] communicationData)
            {
                this.Readings.AddRange(communicationData);
            }
        }
    }
}
