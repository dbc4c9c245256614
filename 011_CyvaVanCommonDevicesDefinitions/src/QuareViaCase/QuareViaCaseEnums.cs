namespace CyvaVan.Common.DevicesDefinitions.QuareViaCase
{
    public enum QuareViaCaseSensorType
    {
        LedRgb = 0,
        LedBlueOnly = 1
    }

    public enum QuareViaRegistryLedType
    {
        None = 0,
        Rgb = 1,
        BlueOnly = 2
    }

    public enum QuareViaRegistryMotherboardType
    {
        None = 0,
        Z270i = 1,
        Z370i = 2
    }
}
