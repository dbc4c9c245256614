namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// The lighting modes of the CalvelinPro cooler's LED.
    /// </summary>
    public enum CalvelinProLedMode
    {
        StaticColor,
        Blinking,
        Plateau,
        RandomChange,
        Shifting,
        TemperatureGradient
    }
}
