/*
 * Forwards LED colour data from the pro devices to the shared communication provider's OnLedColor,
 * passing the same array on in a single call.
 */
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.ProDevices
{
    public class ProDeviceCommunicationProvider : IProDeviceCommunicationProvider
    {
        private readonly ICommunicationProvider communicationProvider;

        public ProDeviceCommunicationProvider(ICommunicationProvider communicationProvider)
        {
            this.communicationProvider = communicationProvider;
        }

        public void SendLedColor(DeviceCommunicationData[] data)
        {
            this.communicationProvider.OnLedColor(data);
        }
    }
}
