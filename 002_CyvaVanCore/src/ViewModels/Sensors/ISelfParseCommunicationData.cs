using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A sensor that reads its own readings, for values that are no number.
    /// </summary>
    public interface ISelfParseCommunicationData
    {
        void Parse(DeviceCommunicationData data);
    }
}
