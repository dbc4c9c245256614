namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes Pro devices led group indexes for sensors and controllers
    /// </summary>
    public enum ProDeviceLedGroupIndexType
    {
        /// <summary>
        /// Negative values mark the Logo and IoPanel groups, so they never collide with the
        /// numbered indexes, which start at 0.
        /// </summary>
        Logo = -2,
        IoPanel = -1,
        Index0 = 0x00,
        Index1 = 0x01,
        Index2 = 0x02,
        Index3 = 0x03,
        Index4 = 0x04,
        Index5 = 0x05,
    }
}
