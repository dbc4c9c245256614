/*
 * Two temperature units; Celsius is the zero value and default.
 */
namespace CyvaVan.Common.Shared.Utils
{
    public enum TemperatureType
    {
        Celsius,
        Fahrenheit
    }
}
