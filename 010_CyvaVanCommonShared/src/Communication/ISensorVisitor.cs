/*
 * Visitor contract: implementers expose read-only settings and are handed arrays of device
 * communication data to visit.
 */
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Common.Shared.Communication
{
    public interface ISensorVisitor
    {
        IReadableSettings Settings { get; }

        void Visit(DeviceCommunicationData[] communicationData);
    }
}
