using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.Gpu.Amd
{
    /// <summary>
    /// The display adapters only the client can read; it passes their readings to the service
    /// when asked.
    /// </summary>
    public interface IAmdDeviceComponent
    {
        /// <summary>
        /// The readings of every adapter, in the hardware monitor's display adapter format.
        /// </summary>
        DeviceCommunicationData[] ReadData();
    }
}
