namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes addresses of Coolit water coolers internal sensors
    /// </summary>
    public enum CoolitSensorAddress
    {
        /// <summary>
        /// Internel temperature sensor 0
        /// </summary>
        Port0 = 0x00,

        /// <summary>
        /// Internel temperature sensor 1
        /// </summary>
        Port1 = 0x01,

        /// <summary>
        /// Internel temperature sensor 2
        /// </summary>
        Port2 = 0x02,

        /// <summary>
        /// Internel temperature sensor 3
        /// </summary>
        Port3 = 0x03,

        /// <summary>
        /// Internel temperature sensor 4
        /// </summary>
        Port4 = 0x04,

        /// <summary>
        /// Internel temperature sensor 5
        /// </summary>
        Port5 = 0x05,

        External = 0xFF,

        HIC0 = Port0,
    }
}
