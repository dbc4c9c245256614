namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Describes controller types and their value type.
    /// </summary>
    public enum PowerSupplyUnitControllerType
    {
        /// <summary>
        /// OCP mode (ZalvivoOCPMode)
        /// </summary>
        OCPMode = 0,

        /// <summary>
        /// Fan mode (PowerSupplyUnitFanModeType)
        /// </summary>
        FanMode,

        /// <summary>
        /// Fan power (double)
        /// </summary>
        FanPower,

        B = FanMode,

        C = FanPower,

        OCPSource = OCPMode,

        CombinedOCPEnable = OCPMode,
    }
}
