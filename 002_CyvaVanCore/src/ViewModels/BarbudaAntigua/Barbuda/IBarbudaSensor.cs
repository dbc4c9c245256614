/*
 * Exposes the BarbudaSensorID that a Barbuda sensor view model is keyed by.
 */
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda
{
    public interface IBarbudaSensor
    {
        BarbudaSensorID SensorId { get; }
    }
}
