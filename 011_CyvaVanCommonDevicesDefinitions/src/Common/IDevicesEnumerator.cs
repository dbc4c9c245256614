namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// Describes an object that provides initial data for devices
    /// </summary>
    public interface IDevicesEnumerator
    {
        /// <summary>
        /// Gets an array of initial object for devices
        /// </summary>
        /// <returns>Array of devices instances</returns>
        DeviceInstance[] GetDevices();
    }
}
