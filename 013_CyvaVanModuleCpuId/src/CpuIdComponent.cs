using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.CpuId
{
    /// <summary>
    /// Reads each device the CPU sensor SDK finds through the strategy of its device class.
    /// Memory modules are left to the DRAM component, which reads them itself.
    /// </summary>
    public class CpuIdComponent : ICpuIdComponent
    {
        private static readonly Dictionary<CpuIdDeviceType, SensorReadingStrategy> strategies = new Dictionary<CpuIdDeviceType, SensorReadingStrategy>
        {
            { CpuIdDeviceType.Processor, SensorReadingStrategy.Processor },
            { CpuIdDeviceType.MainBoard, SensorReadingStrategy.MainBoard },
            { CpuIdDeviceType.Drive, SensorReadingStrategy.Drive },
            { CpuIdDeviceType.DisplayAdapter, SensorReadingStrategy.DisplayAdapter },
        };

        public Task Accept(ISensorVisitor visitor)
        {
            CPUIDSDK sdk = CPUIDSDK.Sdk;
            if (sdk != null)
            {
                int count = sdk.GetNumberOfDevices();
                for (int i = 0; i < count; i++)
                {
                    // The SDK's device classes have the values of CpuIdDeviceType.
                    var type = (CpuIdDeviceType)sdk.GetDeviceClass(i);
                    SensorReadingStrategy strategy;
                    if (strategies.TryGetValue(type, out strategy))
                    {
                        strategy.Initialize(sdk, i);
                        visitor.Visit(CreateDeviceData(i, type, sdk.GetDeviceName(i), strategy.CollectData));
                    }
                }
            }

            return CompletedTask.Empty;
        }

        /// <summary>
        /// The data of one device ("cpuid" with its SDK index as serial number): its name as a
        /// string, then every reading as a float followed by the sensor's name, each under the
        /// path (sensor type, device type).
        /// </summary>
        internal static DeviceCommunicationData[] CreateDeviceData(int deviceIndex, CpuIdDeviceType deviceType, string name, Action<Action<CpuIdDeviceType, CpuIdDeviceSensorType, string, float>> collect)
        {
            var factory = new DeviceCommunicationDataFactory(new DeviceInstance("cpuid", "1b1c", deviceIndex.ToString()), CpuIdDevicePathTokenParser.Instance);
            var data = new List<DeviceCommunicationData> { factory.CreateData(name, CpuIdDeviceSensorType.DeviceName, deviceType) };
            collect((type, sensor, sensorName, value) => data.Add(factory.CreateDataWithName(value, sensorName, sensor, type)));
            return data.ToArray();
        }
    }
}
