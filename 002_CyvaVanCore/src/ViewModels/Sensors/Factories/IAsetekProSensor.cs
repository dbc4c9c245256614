/*
 * Lets code read a sensor's Asetek Pro key without knowing its class.
 */
namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    public interface IAsetekProSensor
    {
        AsetekProSensorID SensorId { get; }
    }
}
