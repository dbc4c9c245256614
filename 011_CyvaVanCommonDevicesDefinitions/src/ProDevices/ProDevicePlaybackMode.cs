namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    /// <summary>
    /// Hardware: the device plays its lighting effects itself; Software: the computer sends each
    /// frame.
    /// </summary>
    public enum ProDevicePlaybackMode
    {
        Hardware,
        Software,
    }
}
