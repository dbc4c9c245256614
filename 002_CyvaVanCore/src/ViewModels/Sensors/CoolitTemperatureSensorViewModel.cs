/*
 * A temperature sensor that carries its CoolitSensorID and a flag for a Fahrenheit chart, and
 * registers itself in the sensor pool once both are set.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class CoolitTemperatureSensorViewModel : TemperatureSensorViewModel, ICoolitSensor
    {
        public CoolitTemperatureSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber, bool IsFahrenheitChartAvailable)
            : base(parent, sensorName, appServices, orderNumber)
        {
            this.SensorId = sensorId;
            // The parameter shares the property's name, so "this." is what selects the property.
            this.IsFahrenheitChartAvailable = IsFahrenheitChartAvailable;
            this.RegisterInPool();
        }

        public CoolitSensorID SensorId { get; }

        /// <summary>
        /// Whether the sensor's chart may show Fahrenheit.
        /// </summary>
        public bool IsFahrenheitChartAvailable { get; }
    }
}
