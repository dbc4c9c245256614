namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Defines possibe fan modes available for Asetek coolers
    /// </summary>
    public enum ValvoNiaFanMode
    {
        /// <summary>
        /// The value order is kept as written, so inserting a mode shifts every mode after it.
        /// </summary>
        Default = 0,
        Quiet,
        Balanced,
        Performance,
        Custom,
        Fixed,
        Max
    }
}
