/*
 * Exposes the JotunSensorID that a Jotun sensor view model is keyed by.
 */
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun
{
    public interface IJotunSensor
    {
        JotunSensorID SensorId { get; }
    }
}
