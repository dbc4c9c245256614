namespace CyvaVan.Core.Services.Update.Devices
{
    /// <summary>
    /// The steps of one device's firmware update, as the update dialog shows them.
    /// </summary>
    public enum DeviceUpdateStatus
    {
        NotStarted,
        Downloading,
        DownloadCompleted,
        DownloadFailed,
        BootingDevice,
        BootCompleted,
        BootFailed,
        Updating,
        UpdateFailed,
        WaitingForDevice,
        Completed,
        Skipped,
        Cancelled,
        BootloaderDfu,
        BootloaderInvalid,
        BarbudaCurrent,
        BarbudaCurrentCancelled,
        BarbudaDfu,
        Prepare = Downloading,
        InProgress = Updating,
        WaitForReinit = WaitingForDevice,
        Error = UpdateFailed,
    }
}
