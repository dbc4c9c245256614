/*
 * Represents one memory module read through the CPUID SDK. The constructor reads the part number,
 * manufacturer and serial from the SPD data at the given index and builds a display name from
 * them. Accept then sends that name and the sensor readings the SDK yields for the module to a
 * visitor. The device identity comes from the part number plus orderIndex, so orderIndex is what
 * separates modules that share a part number. With a null SDK, deviceIndex becomes -1 and the
 * string fields stay null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.CpuId;

namespace CyvaVan.Module.Dram
{
    internal class DramDevice
    {
        private const int controllerIndex = 0;

        private readonly int index;

        private readonly int orderIndex;

        private readonly int deviceIndex;

        private readonly CPUIDSDK sdk;

        private readonly string partNumber;

        private readonly string manufacturer;

        private readonly string serial;

        private readonly string deviceName;

        /// <summary>
        /// A new instance is built on every access: the key is derived from the part number through
        /// DramNameHelper.GetDramSerial, and orderIndex is appended.
        /// </summary>
        public DeviceInstance DeviceInstance => new DeviceInstance("dram", "1b1c", DramNameHelper.GetDramSerial(partNumber), orderIndex);

        public string Manufacturer => manufacturer;

        public string PartNumber => partNumber;

        internal DramDevice(CPUIDSDK sdk, int index, int deviceIndex, int orderIndex)
        {
            this.index = index;
            this.deviceIndex = deviceIndex;
            this.orderIndex = orderIndex;
            this.sdk = sdk;
            if (this.sdk != null)
            {
                // index picks the SPD module for the identity strings, while deviceIndex is what
                // Accept later passes to sensor reading.
                partNumber = this.sdk.GetSPDModulePartNumber(index);
                manufacturer = this.sdk.GetSPDModuleManufacturer(index);
                serial = this.sdk.GetSPDModuleSerialNumber(index);
                deviceName = DramNameHelper.GetDramName(manufacturer, partNumber);
            }
            else
            {
                // The -1 marker is passed on to the reading strategy in Accept.
                this.deviceIndex = -1;
            }
        }

        public Task Accept(ISensorVisitor visitor)
        {
            List<DeviceCommunicationData> sensorsData = new List<DeviceCommunicationData>();
            SensorReadingStrategy memoryModule = SensorReadingStrategy.MemoryModule;
            // Initialize runs right before CollectData, so the readings are taken for this
            // device's sdk and deviceIndex.
            memoryModule.Initialize(sdk, deviceIndex);
            memoryModule.CollectData(delegate (CpuIdDeviceType type, CpuIdDeviceSensorType sensor, string name, float value)
            {
                // The SDK sensor type is cast by numeric value to DramSensorType to pick the path
                // token, the name argument is ignored, and the float is serialized as bytes.
                sensorsData.Add(new DeviceCommunicationData(DeviceInstance, ((BaseDevicePathTokenParser)DramPathTokenParser.Instance).CreateToken((DramSensorType)sensor), ByteDataSerializer.ConvertToBytes(value)));
            });
            DeviceCommunicationData item = new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.Name), ByteDataSerializer.ConvertToBytes(deviceName));
            List<DeviceCommunicationData> list = new List<DeviceCommunicationData>();
            list.Add(item);
            // The name entry goes first and the sensor entries follow, all delivered in a single
            // Visit call.
            list.AddRange(sensorsData);
            visitor.Visit(list.ToArray());
            return CompletedTask.Empty;
        }
    }
}
