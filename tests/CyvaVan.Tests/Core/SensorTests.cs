/*
 * Checks how temperature and probe sensors convert their readings between units. Each sensor
 * belongs to a ValvoNiaViewModel whose services share `settings`, so a test can set the unit
 * before it creates a sensor.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class SensorTests
    {
        /// <summary>
        /// The same instance backs the device's services, which is why the change to `IsInCelcius`
        /// further down reaches the sensor.
        /// </summary>
        private readonly TestSettings settings = new TestSettings();
        private readonly ValvoNiaViewModel device;

        public SensorTests()
        {
            this.device = new ValvoNiaViewModel(new DeviceInstance("0c02", "1b1c", "s"), CoreFixtures.Services(new FakeDataService(), this.settings));
        }

        [Fact]
        public void ATemperatureShowsInTheChosenUnitAndKeepsItsRange()
        {
            var temperature = new TemperatureSensorViewModel(this.device, "Temp", this.device.CommonServices);
            // The readings 30 and 40 set the range in Celsius.
            temperature.Value = 30;
            temperature.Value = 40;

            // False switches to Fahrenheit: 40 °C shows as 40 × 9 / 5 + 32 = 104.
            temperature.UnitChange(false);
            Assert.Equal(104, temperature.Value, 6);
            Assert.Equal(TemperatureSensorViewModel.FahrenheitKey, temperature.MeasurementUnitKey);

            // A new 20 °C reading shows as 68 and becomes the minimum. The old minimum of 30 °C
            // was 86 °F, so it is replaced, while the maximum stays at 104.
            temperature.Value = 20;
            Assert.Equal(68, temperature.Value, 6);
            Assert.Equal(68, temperature.MinValue, 6);
            Assert.Equal(104, temperature.MaxValue, 6);
        }

        [Fact]
        public void ATemperatureReadInFahrenheitFromTheStartConvertsEachReading()
        {
            // Set before the sensor is created, so a reading of 100 shows as 100 × 9 / 5 + 32 =
            // 212.
            this.settings.ClinkSettings.IsInCelcius = false;
            var temperature = new TemperatureSensorViewModel(this.device, "Temp", this.device.CommonServices);

            temperature.Value = 100;

            Assert.Equal(212, temperature.Value, 6);
        }

        [Fact]
        public void AProbeSetToCurrentShowsItsReadingAsCurrent()
        {
            var probe = new TempOrCurrentSensorViewModel(new CoolitSensorID(CoolitSensorType.Temperature, CoolitSensorAddress.Port0), this.device, "Temp #1", this.device.CommonServices, -1);
            // The type is set to Current before the unit change. The reading must then come out as
            // a current, with the Current unit key and an inverse scale.
            probe.Type = CoolitTemperatureType.Current;
            probe.UnitChange(true);

            probe.Value = 50;

            Assert.Equal(MeasurementUnitConvertUtil.ConvertToCurrent(50), probe.Value, 6);
            Assert.Equal("MeasurementUnit.Current", probe.MeasurementUnitKey);
            Assert.Equal(SensorUnitScaleType.Inverse, probe.UnitScaleType);
        }
    }
}
