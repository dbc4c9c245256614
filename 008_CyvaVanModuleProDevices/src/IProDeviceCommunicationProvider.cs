using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.ProDevices
{
    /// <summary>
    /// Lets a device tell the clients the LED colours it has just been given.
    /// </summary>
    public interface IProDeviceCommunicationProvider
    {
        void SendLedColor(DeviceCommunicationData[] data);
    }
}
