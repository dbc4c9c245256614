using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.Shared.DevicesData
{
    public static class DramCommunicationDataHelper
    {
        /// <summary>
        /// The lighting of the memory modules a sync set covers, in the set's own byte layout.
        /// </summary>
        public static DeviceCommunicationData CreateLedCommunicationDataFromSettings(DramBaseLedSyncSetSettings settings, DeviceInstance device, DramLedType ledType)
        {
            return new DeviceCommunicationData(device, DramPathTokenParser.Instance.CreateToken(DramControllerType.Led, ledType), settings.ToBytes());
        }
    }
}
