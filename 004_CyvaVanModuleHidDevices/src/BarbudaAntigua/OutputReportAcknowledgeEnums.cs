namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    using System.ComponentModel;

    /// <summary>
    /// Antigua / Barbuda Output Report Status.
    /// </summary>
    public enum BarbudaAntiguaOutputReportStatus : byte
    {
        /// <summary>
        /// Success.
        /// </summary>
        [Description("Success")]
        STATUS_OK = 0x00,

        /// <summary>
        /// Invalid Command code value.
        /// </summary>
        [Description("Invalid Command code value")]
        STATUS_INVALID_COMMAND = 0x01,

        /// <summary>
        /// Inappropriate port index.
        /// </summary>
        [Description("Inappropriate port index")]
        STATUS_INVALID_PORT_INDEX = 0x10,

        /// <summary>
        /// There is no sensor connected to the appropriate port.
        /// </summary>
        [Description("There is no sensor connected to the appropriate port")]
        STATUS_SENSOR_ABSENT = 0x11,

        /// <summary>
        /// Supplied command argument has invalid value.
        /// </summary>
        [Description("Supplied command argument has invalid value")]
        STATUS_INVALID_ARGUMENT = 0x12,

        SUCCESS = STATUS_OK,
        Success = STATUS_OK,
    }

    /// <summary>
    /// Antigua / Barbuda Led strip state.
    /// </summary>
    public enum LedStripStateCode : byte
    {
        /// <summary>
        /// There is no LED strip connected to the port.
        /// </summary>
        [Description("There is no LED strip connected to the port")]
        LED_STATE_UNAVAILABLE = 0,

        /// <summary>
        /// LED strip is connected to the Barbuda device.
        /// </summary>
        [Description("LED strip is connected to the Barbuda device")]
        LED_STATE_AVAILABLE,
    }
}
