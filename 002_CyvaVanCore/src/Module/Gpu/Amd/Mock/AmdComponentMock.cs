using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Gpu.Amd.Mock
{
    /// <summary>
    /// A simulated adapter for test mode: its name, a temperature near 55 °C and a load near 40 %.
    /// </summary>
    public class AmdComponentMock : IAmdDeviceComponent
    {
        public bool Enabled { get; set; }

        public DeviceCommunicationData[] ReadData()
        {
            if (!this.Enabled)
            {
                return new DeviceCommunicationData[0];
            }

            var factory = new DeviceCommunicationDataFactory(new DeviceInstance("cpuid", "1b1c", "amd0"), CpuIdDevicePathTokenParser.Instance);
            return new[]
            {
                factory.CreateData("Mock AMD GPU", CpuIdDeviceSensorType.DeviceName, CpuIdDeviceType.DisplayAdapter),
                factory.CreateDataWithName((float)DeviationGenerator.Generate(55.0, 0.05), "GPU Temperature", CpuIdDeviceSensorType.Temperature, CpuIdDeviceType.DisplayAdapter),
                factory.CreateDataWithName((float)DeviationGenerator.Generate(40.0, 0.1), "GPU Load", CpuIdDeviceSensorType.Load, CpuIdDeviceType.DisplayAdapter),
            };
        }
    }
}
