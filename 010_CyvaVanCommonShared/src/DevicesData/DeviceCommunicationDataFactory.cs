using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DataSerialization;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Builds the communication data of one device with the path parser of its family.
    /// </summary>
    public class DeviceCommunicationDataFactory
    {
        private readonly DeviceInstance device;
        private readonly BaseDevicePathTokenParser parser;

        public DeviceCommunicationDataFactory(DeviceInstance device, BaseDevicePathTokenParser parser)
        {
            this.device = device;
            this.parser = parser;
        }

        public DeviceCommunicationData CreateData(object value, params Enum[] path)
        {
            return new DeviceCommunicationData(this.device, this.parser.CreateToken(path), ByteDataSerializer.ConvertToBytes(value));
        }

        /// <summary>
        /// The value's bytes followed by the name; ByteDataDeserializer.ConvertNameFromBytes reads
        /// the name back.
        /// </summary>
        public DeviceCommunicationData CreateDataWithName(object value, string name, params Enum[] path)
        {
            byte[] valueBytes = ByteDataSerializer.ConvertToBytes(value);
            byte[] nameBytes = ByteDataSerializer.ConvertToBytes(name);
            var bytes = new byte[valueBytes.Length + nameBytes.Length];
            Buffer.BlockCopy(valueBytes, 0, bytes, 0, valueBytes.Length);
            Buffer.BlockCopy(nameBytes, 0, bytes, valueBytes.Length, nameBytes.Length);
            return new DeviceCommunicationData(this.device, this.parser.CreateToken(path), bytes);
        }
    }
}
