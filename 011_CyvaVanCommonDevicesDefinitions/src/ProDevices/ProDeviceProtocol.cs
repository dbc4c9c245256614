namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    /// <summary>
    /// Describes communicaton protocols available in Pro devices
    /// </summary>
    public enum ProDeviceProtocol : int
    {
        /// <summary>
        /// Not defined, if obtainer called in this Unknown state, the Get... command must be resened
        /// after some time to try to determine valid protocol
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Protocol version P00: Barbuda
        /// HID
        /// </summary>
        VerP00 = 1,

        /// <summary>
        /// Protocol version P01:
        /// Jotun, HID
        /// </summary>
        VerP01 = 2,

        /// <summary>
        /// Protocol version P02: Revenant, Shiv (NEW), HID
        /// </summary>
        VerP02 = 3,

        /// <summary>
        /// Protocol version P03: LumawindiumM2, COBAIV (NEW), HID
        /// </summary>
        VerP03 = 4,

        /// <summary>
        /// Protocol version P04: SpecOmega, HID
        /// </summary>
        VerP04 = 5,

        PWM = VerP03,

        RGB12V = VerP04,
    }
}
