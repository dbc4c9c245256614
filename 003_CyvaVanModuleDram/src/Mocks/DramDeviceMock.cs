/*
 * Fake memory module that reports a name with a fixed manufacturer and a randomized temperature to
 * a visitor on each Accept. The part number is derived from the index, and the serial is a random
 * six-digit string generated once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Dram.Mocks
{
    internal class DramDeviceMock
    {
        private const int controllerIndex = 0;

        private readonly int index;

        private readonly int deviceIndex;

        private readonly string partNumber;

        private readonly string manufacturer = "Elmetec";

        private readonly string serial;

        /// <summary>
        /// Unlike the real device, the identity key here is the part number itself, with no order
        /// index.
        /// </summary>
        public DeviceInstance DeviceInstance => new DeviceInstance("dram", "1b1c", partNumber);

        public string Manufacturer => manufacturer;

        public string PartNumber => partNumber;

        internal DramDeviceMock(int index, int deviceIndex)
        {
            this.index = index;
            this.deviceIndex = deviceIndex;
            partNumber = $"CMU04MG7053D-{index}";
            // Next(0, 1000000) returns 0..999999, and D6 zero-pads the result, so 42 becomes
            // 000042.
            serial = new Random().Next(0, 1000000).ToString("D6");
        }

        public Task Accept(ISensorVisitor visitor)
        {
            DeviceCommunicationDataFactory deviceCommunicationDataFactory = new DeviceCommunicationDataFactory(DeviceInstance, DramPathTokenParser.Instance);
            List<DeviceCommunicationData> list = new List<DeviceCommunicationData>();
            list.Add(deviceCommunicationDataFactory.CreateData($"{Manufacturer} {PartNumber}", DramSensorType.Name));
            // Next yields 0..99, minus 50 gives -50..49, and dividing by 25 gives -2..1.96, so the
            // temperature falls in 23..26.96. For example, 75 gives 25 + 1 = 26.
            float item = 25f + (float)(new Random().Next(0, 100) - 50) / 25f;
            list.Add(deviceCommunicationDataFactory.CreateDataWithName(item, "Temp #1", DramSensorType.Temperature));
            visitor.Visit(list.ToArray());
            return CompletedTask.Empty;
        }
    }
}
