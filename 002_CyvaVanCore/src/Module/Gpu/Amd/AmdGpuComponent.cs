// Stands in for the display vendor's adapter library: it is not here, so no adapter is found.
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.Gpu.Amd
{
    /// <summary>
    /// The adapters the vendor's display library reports. That library is not available here,
    /// so no adapter is found.
    /// </summary>
    public class AmdGpuComponent : IAmdDeviceComponent
    {
        public DeviceCommunicationData[] ReadData()
        {
            return new DeviceCommunicationData[0];
        }
    }
}
