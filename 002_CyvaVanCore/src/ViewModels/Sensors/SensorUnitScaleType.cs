namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// Inverse: a higher value is the better one, as with a current reading.
    /// </summary>
    public enum SensorUnitScaleType
    {
        Regular,
        Inverse,
    }
}
