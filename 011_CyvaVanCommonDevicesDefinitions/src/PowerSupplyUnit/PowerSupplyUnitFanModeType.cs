namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Default is 0, and the members follow the same order as ZalvivoFanModeType.
    /// </summary>
    public enum PowerSupplyUnitFanModeType
    {
        Default = 0,
        Fixed,
        Custom,
        Max,
        Manual = Fixed,
        FullSpeed = Max
    }
}
