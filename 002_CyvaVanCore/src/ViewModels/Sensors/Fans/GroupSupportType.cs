namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// Whether the sensor follows a temperature sensor (its group), and whether the user may
    /// choose that sensor.
    /// </summary>
    public enum GroupSupportType
    {
        ReadOnly,
        ReadWrite,
        Configuration,
    }
}
