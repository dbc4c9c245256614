using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    /// <summary>
    /// Lets a cooler push data to the clients outside the polling pass.
    /// </summary>
    public interface IValvoNiaProCommunicationProvider
    {
        void SendVisitData(DeviceCommunicationData[] data);
    }
}
