/*
 * Reports the memory clock frequency and the main memory timings from the global CPUID SDK
 * instance to a visitor. Frequency is read fresh on every call. CAS latency and the four integer
 * timings are fetched together only while the cached latency is still undefined, and are reused
 * after that. Each value is sent only when the SDK's defined-check passes for it, and integer
 * timings are sent as floats. When the SDK is null, nothing is visited.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Dram
{
    public class DramTimingsComponent : IDeviceComponent
    {
        /// <summary>
        /// Every cached timing starts at the SDK's undefined marker, so the first Accept fetches
        /// all of them.
        /// </summary>
        private float latency = CPUIDSDK.F_UNDEFINED_VALUE;

        private int rasToCasDelay = CPUIDSDK.I_UNDEFINED_VALUE;

        private int rasPrecharge = CPUIDSDK.I_UNDEFINED_VALUE;

        private int memoryTras = CPUIDSDK.I_UNDEFINED_VALUE;

        private int commandRate = CPUIDSDK.I_UNDEFINED_VALUE;

        /// <summary>
        /// The empty third argument gives one shared identity for the timings component.
        /// </summary>
        public DeviceInstance DeviceInstance => new DeviceInstance("dramtimings", "1b1c", string.Empty);

        public Task Accept(ISensorVisitor visitor)
        {
            if (CPUIDSDK.Sdk != null)
            {
                List<DeviceCommunicationData> list = new List<DeviceCommunicationData>();
                float memoryClockFrequency = CPUIDSDK.Sdk.GetMemoryClockFrequency();
                if (CPUIDSDK.Sdk.IS_F_DEFINED(memoryClockFrequency))
                {
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.Frequency), ByteDataSerializer.ConvertToBytes(memoryClockFrequency)));
                }
                // Caching depends on latency alone. If latency stays undefined, all five values
                // are read again on every call. If latency is defined, the other four are never
                // refreshed, even when they are undefined.
                if (!CPUIDSDK.Sdk.IS_F_DEFINED(latency))
                {
                    latency = CPUIDSDK.Sdk.GetMemoryCASLatency();
                    rasToCasDelay = CPUIDSDK.Sdk.GetMemoryRAStoCASDelay();
                    rasPrecharge = CPUIDSDK.Sdk.GetMemoryRASPrecharge();
                    memoryTras = CPUIDSDK.Sdk.GetMemoryTRAS();
                    commandRate = CPUIDSDK.Sdk.GetMemoryCommandRate();
                }
                if (CPUIDSDK.Sdk.IS_F_DEFINED(latency))
                {
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.CasLatency), ByteDataSerializer.ConvertToBytes(latency)));
                }
                if (CPUIDSDK.Sdk.IS_I_DEFINED(rasToCasDelay))
                {
                    // Integer timings are cast to float so every entry uses the same float
                    // serialization.
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.RasToCasDelay), ByteDataSerializer.ConvertToBytes((float)rasToCasDelay)));
                }
                if (CPUIDSDK.Sdk.IS_I_DEFINED(rasPrecharge))
                {
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.RasPrecharge), ByteDataSerializer.ConvertToBytes((float)rasPrecharge)));
                }
                if (CPUIDSDK.Sdk.IS_I_DEFINED(memoryTras))
                {
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.Tras), ByteDataSerializer.ConvertToBytes((float)memoryTras)));
                }
                if (CPUIDSDK.Sdk.IS_I_DEFINED(commandRate))
                {
                    list.Add(new DeviceCommunicationData(DeviceInstance, DramTimingsPathTokenParser.Instance.CreateToken(DramTimingsType.CommandRate), ByteDataSerializer.ConvertToBytes((float)commandRate)));
                }
                // The visitor is called even when the list is empty, for example when no value is
                // defined.
                visitor.Visit(list.ToArray());
            }
            return CompletedTask.Empty;
        }
    }
}
