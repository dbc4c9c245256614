namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Describes power supply addresses
    /// </summary>
    public enum PowerSupplyUnitPageAddress
    {
        /// <summary>
        /// 12V output rail
        /// </summary>
        Output12V = 0,

        /// <summary>
        /// 5V output rail
        /// </summary>
        Output5V,

        /// <summary>
        /// 3.3V output rail
        /// </summary>
        Output3V,
    }
}
