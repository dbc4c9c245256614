namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Defines possible Aatek operation mode
    /// </summary>
    public enum ValvoNiaPumpMode
    {
        /// <summary>
        /// Operation application mode - Normal
        /// </summary>
        Quiet = 0,

        /// <summary>
        /// Operation application mode - High performance
        /// </summary>
        Performance
    }
}
