using System;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Service.Common.Components
{
    /// <summary>
    /// Asks the clients on every pass for the readings of the devices only they can read, and
    /// passes the latest answer that arrived since the last pass to the visitor.
    /// </summary>
    public class ClientSpecificDevicesComponent : IClientSpecificDevicesComponent, IDisposable
    {
        private readonly ICommunicationProvider communicationProvider;
        private readonly IDisposable subscription;
        private DeviceCommunicationData[] received;

        public ClientSpecificDevicesComponent(ICommunicationProvider communicationProvider)
        {
            this.communicationProvider = communicationProvider;
            this.subscription = communicationProvider.ClientSpecificDevicesData.Subscribe(data => Interlocked.Exchange(ref this.received, data));
        }

        public Task Accept(ISensorVisitor visitor)
        {
            DeviceCommunicationData[] data = Interlocked.Exchange(ref this.received, null);
            if (data != null)
            {
                visitor.Visit(data);
            }

            this.communicationProvider.SendClientSpecificDevicesQuery();
            return CompletedTask.Empty;
        }

        public void Dispose()
        {
            this.subscription.Dispose();
        }
    }
}
