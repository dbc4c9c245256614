namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Normal is 0 and is the default. The order matches ZalvivoNativeFanModeType.
    /// </summary>
    public enum PowerSupplyUnitNativeFanModeType
    {
        Normal,
        Manual
    }
}
