using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    public class ValvoNiaProCommunicationProvider : IValvoNiaProCommunicationProvider
    {
        private readonly ICommunicationProvider communicationProvider;

        public ValvoNiaProCommunicationProvider(ICommunicationProvider communicationProvider)
        {
            this.communicationProvider = communicationProvider;
        }

        /// <summary>
        /// The data goes to the clients as readings of a polling pass do.
        /// </summary>
        public void SendVisitData(DeviceCommunicationData[] data)
        {
            this.communicationProvider.Visit(data);
        }
    }
}
