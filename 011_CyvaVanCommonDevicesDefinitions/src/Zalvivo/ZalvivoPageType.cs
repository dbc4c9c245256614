namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes pages supported by Zalvivo PSU devices
    /// </summary>
    public enum ZalvivoPageType
    {
        /// <summary>
        /// 12V page
        /// </summary>
        Plus12V = 0,

        /// <summary>
        /// 5V page
        /// </summary>
        Plus5V,

        /// <summary>
        /// 3.3V page
        /// </summary>
        Plus3Dot3V,

        /// <summary>
        /// -12V page
        /// </summary>
        Minus12V,

        /// <summary>
        /// Standby 5V page
        /// </summary>
        Plus5Vsb,
    }
}
