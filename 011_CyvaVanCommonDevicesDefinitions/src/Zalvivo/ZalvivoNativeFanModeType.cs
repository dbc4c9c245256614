namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Defines preferred operation mode automatic or manual
    /// </summary>
    public enum ZalvivoNativeFanModeType
    {
        /// <summary>
        /// Fan operates by device logic, using external temperatures
        /// </summary>
        Normal,

        /// <summary>
        /// Fan speed is independent device and controlled externaly by the Controller class, FanPower property
        /// </summary>
        Manual
    }
}
