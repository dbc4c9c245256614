namespace CyvaVan.Common.DevicesDefinitions.Dram
{
    /// <summary>\
    /// Describes the Dram devices controller types
    /// </summary>
    public enum DramControllerType
    {
        /// <summary>
        /// Led is 0, so it is the default controller.
        /// </summary>
        Led = 0,
        FirmwareUpdate,
        Software = Led,
        DDR4 = Led,
        LedControl = Led,
        ControllerProtocols = Led,
        Memory = FirmwareUpdate,
        Single = FirmwareUpdate
    }
}
