/*
 * Gives a sensor's Coolit key; the Coolit collection casts sensors to it.
 */
namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    public interface ICoolitSensor
    {
        CoolitSensorID SensorId { get; }
    }
}
