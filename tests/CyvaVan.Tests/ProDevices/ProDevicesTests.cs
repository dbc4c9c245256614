using System;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Module.ProDevices.Antigua;
using CyvaVan.Module.ProDevices.Common;
using Xunit;

namespace CyvaVan.Tests.ProDevices
{
    public class ProDevicesTests
    {
        [Fact]
        public void FanAndLedCommandsFillTheReportAfterTheirCode()
        {
            var fan = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(0x21)
                .SetFanIndex(ProDeviceFanIndexType.Index2)
                .SetFanSpeed(1200)
                .BufferData;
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
            var preset = new ProDeviceFanSpeedTempPresetData(new[] { 30, 40 }, new[] { 600, 70000 });
            var data = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(1)
                .SetExternalTemperature(23.456)
                .SetFanCurveData(preset)
                .SetDeviceId(0x01020304)
                .BufferData;

            // Hundredths of a degree, curve temperatures in hundredths, speeds cut to 16 bits.
            Assert.Equal(new byte[] { 1, 0x09, 0x29, 0x0B, 0xB8, 0x0F, 0xA0, 0x02, 0x58, 0x11, 0x70, 1, 2, 3, 4 }, data.Take(15));

            var builder = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(50).SetLedStripeIndex(ProDeviceLedStripIndexType.Index0);
            Assert.Throws<IndexOutOfRangeException>(() => builder.SetLedSequence(new ProDeviceLedCommand(0, new RgbColor[ProDeviceLedCommand.MaxColors + 1])));
            builder = AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(50).SetLedStripeIndex(ProDeviceLedStripIndexType.Index0);
            Assert.Equal(ProDeviceLedCommand.MaxColors, builder.SetLedSequence(new ProDeviceLedCommand(0, new RgbColor[ProDeviceLedCommand.MaxColors])).BufferData[3]);
        }
    }
}
