/*
 * Checks Antigua pro device output: how a LED request becomes group-set reports and colour
 * notices, and how the output builder lays fan, LED, temperature, curve and id values into a
 * report. AntiguaDevice is driven over FakeHid, whose stream records every written report and
 * leaves read buffers untouched. Recorder keeps what the device passes to its communication
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.ProDevices;
using CyvaVan.Module.ProDevices.Antigua;
using CyvaVan.Module.ProDevices.Common;
using HidSharp;
using Xunit;

namespace CyvaVan.Tests.ProDevices
{
    public class ProDevicesTests
    {
        [Fact]
        public void ALedRequestSetsEachStripsGroupsOneUnitLongInGroupIdOrder()
        {
            var hid = new FakeHid();
            var sent = new List<DeviceCommunicationData>();
            var device = new AntiguaDevice(hid, null, new Recorder(sent));
            // Red is group 1 and green is group 0, listed red first, so the expected order shows
            // the device sorting by GroupId; blue keeps default values.
            var red = new LedStripGroup { GroupId = 1, Mode = LedStripGroupMode.ColorPulse, ColorFirst = RgbColor.RedColor, TempFirst = 30.5 };
            var green = new LedStripGroup { GroupId = 0, Mode = LedStripGroupMode.Static, ColorFirst = RgbColor.GreenColor };
            var blue = new LedStripGroup { ColorFirst = new RgbColor(0, 0, 255) };
            // Fan-mode and strip-mode settings are built separately and concatenated into one
            // payload, so one request is expected to cover strip 0 for the fans and strip 1 for
            // the strip.
            var fans = BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(
                new LedStripGeneralSettings { LedStripMode = LedStripMode.RGBLedFan }, new[] { red, green }.Select(g => new LedStripGroupSettings { StripGroup = g }).ToList());
            var strip = BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(
                new LedStripGeneralSettings { LedStripMode = LedStripMode.RGBLedStrip }, new List<LedStripGroupSettings> { new LedStripGroupSettings { StripGroup = blue } });

            device.ProcessControlData(new DeviceCommunicationData(default(DeviceInstance), ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.Led), fans.Concat(strip).ToArray()));

            // Report id, group set, strip, first LED, count, mode, speed, direction, colour type,
            // three colours, then 30.5 degrees in hundredths.
            var groupSets = hid.Written.Where(r => r[1] == 53).ToList();
            // The second group set is red: group 1 of strip 0 starts at LED 12 with 12 LEDs, so a
            // fan group is 12 LEDs long, and 30.5 degrees is 3050 = 0x0BEA.
            Assert.Equal(new byte[] { 0, 53, 0, 12, 12, 2, 0, 0, 0, 255, 0, 0, 0, 0, 0, 0, 0, 0, 0x0B, 0xEA }, groupSets[1].Take(20));
            // The strip group starts at LED 0 of strip 1 and is 10 LEDs long.
            Assert.Equal(new byte[] { 0, 53, 1, 0, 10 }, groupSets[2].Take(5));
            // There must be exactly one group set per group.
            Assert.Equal(3, groupSets.Count);
            // The provider hears one colour per group, ordered by strip and then by group index.
            Assert.Equal(
                new[] { Tuple.Create(ProDeviceLedStripIndexType.Index0, ProDeviceLedGroupIndexType.Index0, RgbColor.GreenColor), Tuple.Create(ProDeviceLedStripIndexType.Index0, ProDeviceLedGroupIndexType.Index1, RgbColor.RedColor), Tuple.Create(ProDeviceLedStripIndexType.Index1, ProDeviceLedGroupIndexType.Index0, blue.ColorFirst) },
                sent.Select(d => Tuple.Create(ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceLedStripIndexType>(d.DevicePathToken), ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceLedGroupIndexType>(d.DevicePathToken), new RgbColor(d.Data))));
        }

        [Fact]
        public void FanAndLedCommandsFillTheReportAfterTheirCode()
        {
            // The fan report is code 0x21, index 2, then 1200 as 0x04, 0xB0, high byte first,
            // followed by a zero.
            var fan = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(0x21)
                .SetFanIndex(ProDeviceFanIndexType.Index2)
                .SetFanSpeed(1200)
                .BufferData;
            // The LED report is the code, strip 1, the command's first argument 3, the colour
            // count 2, then each colour as red, green and blue.
            var led = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(50)
                .SetLedStripeIndex(ProDeviceLedStripIndexType.Index1)
                .SetLedSequence(new ProDeviceLedCommand(3, new[] { new RgbColor(10, 20, 30), new RgbColor(40, 50, 60) }))
                .BufferData;

            Assert.Equal(63, fan.Length);
            Assert.Equal(new byte[] { 0x21, 2, 0x04, 0xB0, 0 }, fan.Take(5));
            Assert.Equal(new byte[] { 50, 1, 3, 2, 10, 20, 30, 40, 50, 60, 0 }, led.Take(11));
        }

        [Fact]
        public void ValuesGoBigEndianAndAReportHoldsNineteenColours()
        {
            // 70000 does not fit in 16 bits, so 0x11170 is cut to 0x1170.
            var preset = new ProDeviceFanSpeedTempPresetData(new[] { 30, 40 }, new[] { 600, 70000 });
            var data = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(1)
                .SetExternalTemperature(23.456)
                .SetFanCurveData(preset)
                .SetDeviceId(0x01020304)
                .BufferData;

            // Hundredths of a degree, curve temperatures in hundredths, speeds cut to 16 bits.
            Assert.Equal(new byte[] { 1, 0x09, 0x29, 0x0B, 0xB8, 0x0F, 0xA0, 0x02, 0x58, 0x11, 0x70, 1, 2, 3, 4 }, data.Take(15));

            var builder = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(50).SetLedStripeIndex(ProDeviceLedStripIndexType.Index0);
            // One colour over MaxColors runs past the report and throws IndexOutOfRangeException.
            // A fresh builder is then made so the next check starts from a new report.
            Assert.Throws<IndexOutOfRangeException>(() => builder.SetLedSequence(new ProDeviceLedCommand(0, new RgbColor[ProDeviceLedCommand.MaxColors + 1])));
            builder = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(50).SetLedStripeIndex(ProDeviceLedStripIndexType.Index0);
            // Exactly MaxColors colours fit, and byte 3 holds their count.
            Assert.Equal(ProDeviceLedCommand.MaxColors, builder.SetLedSequence(new ProDeviceLedCommand(0, new RgbColor[ProDeviceLedCommand.MaxColors])).BufferData[3]);
        }
    
        /// <summary>
        /// Stands in for the communication provider and adds each colour batch the device sends to
        /// the shared list.
        /// </summary>
        private class Recorder : IProDeviceCommunicationProvider
        {
            private readonly List<DeviceCommunicationData> sent;

            public Recorder(List<DeviceCommunicationData> sent)
            {
                this.sent = sent;
            }

            public void SendLedColor(DeviceCommunicationData[] data)
            {
                this.sent.AddRange(data);
            }
        }

        /// <summary>
        /// Keeps the output reports and answers each with zeros, a success status.
        /// </summary>
        private class FakeHid : HidDevice
        {
            /// <summary>
            /// Holds the written arrays themselves, not copies, so an entry keeps its report only
            /// as long as the writer does not reuse that array.
            /// </summary>
            public List<byte[]> Written { get; } = new List<byte[]>();

            public override string DevicePath => "fake";

            public override int ProductID => 0;

            public override int ReleaseNumberBcd => 0;

            public override int VendorID => 0;

            public override int GetMaxInputReportLength() => 65;

            public override int GetMaxOutputReportLength() => 65;

            public override int GetMaxFeatureReportLength() => 0;

            public override string GetFileSystemName() => this.DevicePath;

            /// <summary>
            /// Every open returns a new FakeStream over this device, so all streams write into the
            /// same list.
            /// </summary>
            protected override DeviceStream OpenDeviceDirectly(OpenConfiguration configuration) => new FakeStream(this);
        }

        private class FakeStream : HidStream
        {
            private readonly FakeHid hid;

            public FakeStream(FakeHid hid)
                : base(hid)
            {
                this.hid = hid;
            }

            public override int ReadTimeout { get; set; }

            public override int WriteTimeout { get; set; }

            /// <summary>
            /// Reports every requested byte as read without touching the buffer, so a reply is
            /// whatever the buffer already held.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => count;

            /// <summary>
            /// Records the whole array, whatever the offset and count.
            /// </summary>
            public override void Write(byte[] buffer, int offset, int count) => this.hid.Written.Add(buffer);

            /// <summary>
            /// Feature reports are neither kept nor answered; the device reports a feature length
            /// of 0.
            /// </summary>
            public override void GetFeature(byte[] buffer, int offset, int count)
            {
            }

            public override void SetFeature(byte[] buffer, int offset, int count)
            {
            }
        }
    }
}
