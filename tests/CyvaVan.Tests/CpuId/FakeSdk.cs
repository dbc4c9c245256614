/*
 * Stands in for the CPUID SDK by answering every query from fields that a test fills in. Its
 * constructor installs it as the static `CPUIDSDK.Sdk` and `Dispose` removes it, so it belongs in
 * a `using` block inside the "CPUIDSDK" collection. Sensor queries filter a device's readings by
 * class on every call. Bus reads come from the `Read` function, and every bus write is recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CpuIdWrapper.CPUID;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using Xunit;

namespace CyvaVan.Tests.CpuId
{
    /// <summary>
    /// The tests that install a FakeSdk as CPUIDSDK.Sdk run one at a time.
    /// </summary>
    [CollectionDefinition("CPUIDSDK")]
    public class SdkCollection
    {
    }

    /// <summary>
    /// An SDK with the devices, memory modules and bus answers a test gives it; installed as
    /// CPUIDSDK.Sdk until disposed. Every bus write is recorded and succeeds.
    /// </summary>
    internal sealed class FakeSdk : CPUIDSDK, IDisposable
    {
        /// <summary>
        /// A device's position in this list is its device index. Each sensor carries the class, raw
        /// name and value that `GetSensorInfos` reports.
        /// </summary>
        public readonly List<(CpuIdDeviceType Type, string Name, (SensorClass Class, string Name, float Value)[] Sensors)> Devices = new List<(CpuIdDeviceType, string, (SensorClass, string, float)[])>();
        public readonly List<(int Address, byte[] Data)> Writes = new List<(int, byte[])>();
        /// <summary>
        /// Its length is the number of SPD modules.
        /// </summary>
        public string[] PartNumbers = new string[0];
        /// <summary>
        /// The four values returned by `GetMemorySlotsConfig`.
        /// </summary>
        public int[] SlotsConfig = new int[4];
        public string SouthBridge = "Z170";
        /// <summary>
        /// The default answers null, so every bus read fails until a test replaces it.
        /// </summary>
        public Func<int, uint, byte?> Read = (address, register) => null;

        public FakeSdk()
        {
            Sdk = this;
        }

        public void Dispose()
        {
            // Clearing the static stops later tests from reading this instance after the `using`
            // block.
            Sdk = null;
        }

        public override int GetNumberOfDevices() => this.Devices.Count;

        public override int GetDeviceClass(int deviceIndex) => (int)this.Devices[deviceIndex].Type;

        public override string GetDeviceName(int deviceIndex) => this.Devices[deviceIndex].Name;

        public override int GetNumberOfSensors(int deviceIndex, int sensorClass) => this.SensorsOf(deviceIndex, sensorClass).Count();

        /// <summary>
        /// The index counts only the sensors of the requested class. The value is returned through
        /// `percentValue`, while `value` and the other out values are left as passed. An index out
        /// of range throws from `ElementAt`.
        /// </summary>
        public override bool GetSensorInfos(int deviceIndex, int sensorIndex, int sensorClass, ref int instance, ref string name, ref int keepsLimits, ref float percentValue, ref float value, ref float minValue)
        {
            var sensor = this.SensorsOf(deviceIndex, sensorClass).ElementAt(sensorIndex);
            name = sensor.Name;
            percentValue = sensor.Value;
            return true;
        }

        public override int GetNumberOfSPDModules() => this.PartNumbers.Length;

        public override string GetSPDModulePartNumber(int moduleIndex) => this.PartNumbers[moduleIndex];

        public override string GetSPDModuleManufacturer(int moduleIndex) => "Test";

        /// <summary>
        /// The serial is the module index as text, so module 1 reports "1".
        /// </summary>
        public override string GetSPDModuleSerialNumber(int moduleIndex) => moduleIndex.ToString();

        public override void GetMemorySlotsConfig(ref int value1, ref int value2, ref int value3, ref int value4)
        {
            value1 = this.SlotsConfig[0];
            value2 = this.SlotsConfig[1];
            value3 = this.SlotsConfig[2];
            value4 = this.SlotsConfig[3];
        }

        public override string GetSouthBridgeModel() => this.SouthBridge;

        public override string GetNorthBridgeModel() => string.Empty;

        /// <summary>
        /// The timings are all reported as the SDK's undefined values.
        /// </summary>
        public override float GetMemoryClockFrequency() => F_UNDEFINED_VALUE;

        public override float GetMemoryCASLatency() => F_UNDEFINED_VALUE;

        public override int GetMemoryRAStoCASDelay() => I_UNDEFINED_VALUE;

        public override int GetMemoryRASPrecharge() => I_UNDEFINED_VALUE;

        public override int GetMemoryTRAS() => I_UNDEFINED_VALUE;

        public override int GetMemoryCommandRate() => I_UNDEFINED_VALUE;

        /// <summary>
        /// A null answer gives 0 and false; an answer of 5 gives 5 and true.
        /// </summary>
        public override bool ReadSMBus(int controller, int address, uint register, ref byte value)
        {
            byte? answer = this.Read(address, register);
            value = answer ?? 0;
            return answer.HasValue;
        }

        /// <summary>
        /// A single write is recorded like a mixed write, as the two bytes register and value; the
        /// register is cast to a byte.
        /// </summary>
        public override bool WriteSMBus(int controller, int address, uint register, byte value) => this.WriteSMBusMixedBytes(controller, address, new[] { (byte)register, value });

        public override bool WriteSMBusMixedBytes(int controller, int address, byte[] registerValuePairs)
        {
            // Adds go under a lock on the list, so a test can lock the same object to read it.
            lock (this.Writes)
            {
                this.Writes.Add((address, registerValuePairs));
            }

            return true;
        }

        private IEnumerable<(SensorClass Class, string Name, float Value)> SensorsOf(int deviceIndex, int sensorClass) => this.Devices[deviceIndex].Sensors.Where(s => (int)s.Class == sensorClass);
    }

    /// <summary>
    /// Keeps every visit, each as the array it came in.
    /// </summary>
    internal sealed class RecordingVisitor : ISensorVisitor
    {
        /// <summary>
        /// Keeps one entry per `Visit` call, in call order.
        /// </summary>
        public readonly List<DeviceCommunicationData[]> Visits = new List<DeviceCommunicationData[]>();

        public IReadableSettings Settings => null;

        public void Visit(DeviceCommunicationData[] communicationData)
        {
            this.Visits.Add(communicationData);
        }
    }
}
