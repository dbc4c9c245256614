namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// The one-byte commands of the pro protocol that the devices here use.
    /// </summary>
    internal enum ProDeviceCommandCode : byte
    {
        ReadFirmwareVersion = 2,
        ReadDeviceId = 3,
        WriteDeviceId = 4,
        StartFirmwareUpdate = 5,
        ReadBootloaderVersion = 6,
        WriteLedColorValues = 50,
        WriteLedTrigger = 51,
        WriteLedGroupSet = 53,
        WriteLedExternalTemp = 54,
        WriteLedGroupsClear = 55,
    }
}
