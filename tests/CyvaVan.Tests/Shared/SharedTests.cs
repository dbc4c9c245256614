/*
 * Checks that the shared library's conversions come back unchanged. Fan settings become device
 * commands whose path tokens and payloads parse back, and structs, named values and LED settings
 * are written to bytes and read again. Settings saved through one key-value store are read by a
 * second store over the same file. LED colours are interpolated across temperature stops, and
 * units are converted both ways. Each test builds its input, calls one helper and asserts on the
 * decoded result, and only the settings test touches disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using Xunit;

namespace CyvaVan.Tests.Shared
{
    public class SharedTests
    {
        /// <summary>
        /// One device instance shared by the fan, serialization and settings tests, so the
        /// DeviceInfo checks compare against the same value the settings were built with.
        /// </summary>
        private static readonly DeviceInstance Psu = new DeviceInstance("1c05", "1b1c", "psu1");

        [Fact]
        public void PsuFanSettingsBecomeModeThenSpeedCommandsThatParseBack()
        {
            var settings = new ConfigurableFanSetting { Sensor = new SensorInstance(Psu, "Fan"), FanMode = ConfigurableFanMode.FanModeFixed, Percentage = 60 };

            // Fixed mode at 60% gives two commands in a set order: the first carries the native
            // mode and the second the speed byte.
            var data = PSUCommunicationDataHelper.CreateZalvivoFanCommunicationDataFromSettings(settings).ToList();

            var parser = ZalvivoPathTokenParser.Instance;
            Assert.Equal(2, data.Count);
            Assert.Equal(Psu, data[0].DeviceInfo);
            Assert.Equal(ZalvivoControllerType.A, parser.GetEnumValue<ZalvivoControllerType>(data[0].DevicePathToken));
            Assert.Equal(ZalvivoNativeFanModeType.Manual, data[0].Data.ConvertEnumFromBytes<ZalvivoNativeFanModeType>());
            Assert.Equal(ZalvivoControllerType.B, parser.GetEnumValue<ZalvivoControllerType>(data[1].DevicePathToken));
            Assert.Equal(60, data[1].Data.ConvertByteFromBytes());
            // The speed command sets no page, so the page parsed from its token is the enum's
            // default value.
            Assert.Equal(default(ZalvivoPageType), parser.GetEnumValue<ZalvivoPageType>(data[1].DevicePathToken));
        }

        [Fact]
        public void FanCurveTokenCarriesFanTemperatureAndController()
        {
            // Only the sensor name says which fan is meant, and the test expects "Fan #3" to come
            // out as Index2.
            var settings = new ConfigurableFanSetting { Sensor = new SensorInstance(Psu, "Fan #3"), FanMode = ConfigurableFanMode.FanModeBalanced };

            // The temperature index is passed in separately and ends up in the same token as the
            // fan index and the controller type.
            var data = BarbudaAntiguaCommunicationDataHelper.CreateFanCommunicationDataFromSettings(settings, BarbudaTempIndexType.Index1);

            var parser = BarbudaPathTokenParser.Instance;
            Assert.Equal(BarbudaFanIndexType.Index2, parser.GetEnumValue<BarbudaFanIndexType>(data.DevicePathToken));
            Assert.Equal(BarbudaTempIndexType.Index1, parser.GetEnumValue<BarbudaTempIndexType>(data.DevicePathToken));
            Assert.Equal(BarbudaControllerType.DynamicProfileType, parser.GetEnumValue<BarbudaControllerType>(data.DevicePathToken));
            var preset = data.Data.ConvertBarbudaFanSpeedTempPresetDataFromBytes();
            Assert.Equal(BarbudaCoolerPoints.Balanced.Fan, preset.FanPoints);
            // The balanced preset pairs the fixed fan points with these six temperature values.
            Assert.Equal(new[] { 20, 25, 29, 33, 37, 40 }, preset.TempValues);
        }

        [Fact]
        public void SerializedValuesReadBack()
        {
            var group = new LedStripGroup { GroupId = 2, Mode = LedStripGroupMode.ColorPulse, TempId = 0xFF, ColorSecond = new RgbColor(1, 2, 3), TempThird = 45.5 };
            // A record-style equality check covers every field after the round trip, including the
            // 0xFF byte, the nested colour and the double.
            Assert.Equal(group, ByteDataSerializer.ConvertStructToBytes(group).ConvertStructFromBytes<LedStripGroup>());

            var named = new DeviceCommunicationDataFactory(Psu, ZalvivoPathTokenParser.Instance).CreateDataWithName(36.5f, "Temp #1", ZalvivoSensorType.PSU);
            Assert.Equal(36.5f, named.Data.ConvertFloatFromBytes());
            // The name is stored with the float in one payload, and reading it back needs the
            // value's type as the generic argument.
            Assert.Equal("Temp #1", named.Data.ConvertNameFromBytes<float>());

            var led = new DramRgbProSetLedSettings { IsAll = false, Brightness = 70, DownMask = 0x5, SlotSettings = new List<DramRgbProSingleLedSettings> { new DramRgbProSingleLedSettings { SlotIndex = 1 } } };
            var back = DramRgbProSetLedSettings.FromBytes(led.ToBytes());
            Assert.Equal(0x5, back.DownMask);
            // 0x5 is binary 101, so the bit for slot 2 is set and IsDown(2) holds.
            Assert.True(back.IsDown(2));
            Assert.Equal(70, back.Brightness);
        }

        [Fact]
        public void SettingsSavedThroughAStoreAreReadByNewSettings()
        {
            // A unique file per run keeps separate runs from reading each other's saved settings.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            var sensor = new SensorInstance(Psu, "Fan");
            var shared = new SettingsShared(new KeyValueStoreFactory(new AppSettingsCollection(), path));
            shared.SaveFanSettings(new ConfigurableFanSetting { Sensor = sensor, FanMode = ConfigurableFanMode.FanModeFixed, Percentage = 42 });

            // A second factory over the same path, so the value can only reach the readable
            // settings through what the first store wrote.
            var readable = new ReadableSettings(new KeyValueStoreFactory(new AppSettingsCollection(), path));

            Assert.Equal(3, readable.GetProfiles().Count);
            Assert.Equal(shared.CurrentProfile, readable.CurrentProfile);
            Assert.Equal(42, readable.GetFanSettings(sensor).Percentage);
            // The added third argument makes this a different sensor, which has nothing saved, so
            // the lookup gives null.
            Assert.Null(readable.GetFanSettings(new SensorInstance(Psu, "Fan", "other")));
            File.Delete(path);
        }

        [Fact]
        public void LedColourIsInterpolatedBetweenTheThreeStops()
        {
            var temperatures = new double[] { 20, 40, 60 };
            var colors = new[] { new RgbColor(0, 0, 255), new RgbColor(0, 255, 0), new RgbColor(255, 0, 0) };

            // 10 lies below the first stop, so the first colour is returned unchanged, and 99
            // above the last stop gives the last colour.
            Assert.Equal(new RgbColor(0, 0, 255), LedColorInterpolator.Interpolate(temperatures, colors, 10));
            // 30 is halfway from 20 to 40, so green goes 0→127.5 and blue 255→127.5, both rounding
            // to 128.
            Assert.Equal(new RgbColor(0, 128, 128), LedColorInterpolator.Interpolate(temperatures, colors, 30));
            // 55 is three quarters of the way from 40 to 60: red 0→191.25 gives 191 and green
            // 255→63.75 gives 64.
            Assert.Equal(new RgbColor(191, 64, 0), LedColorInterpolator.Interpolate(temperatures, colors, 55));
            Assert.Equal(new RgbColor(255, 0, 0), LedColorInterpolator.Interpolate(temperatures, colors, 99));
        }

        [Fact]
        public void MeasurementUnitsConvertBothWays()
        {
            // Compared to six decimal places, so small floating-point error passes: 100 °C is 212
            // °F, 98.6 °F is 37 °C, and the current conversion undoes itself.
            Assert.Equal(212, MeasurementUnitConvertUtil.ConvertToFahrenheit(100), 6);
            Assert.Equal(37, MeasurementUnitConvertUtil.ConvertFromFahrenheit(98.6), 6);
            Assert.Equal(40, MeasurementUnitConvertUtil.ConvertFromCurrent(MeasurementUnitConvertUtil.ConvertToCurrent(40)), 6);
        }
    }
}
