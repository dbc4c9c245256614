/*
 * Contract whose single method receives an array of device communication data.
 */
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Common.Shared.Communication
{
    public interface ILedColorCommunicationProvider
    {
        void OnLedColor(DeviceCommunicationData[] communicationData);
    }
}
