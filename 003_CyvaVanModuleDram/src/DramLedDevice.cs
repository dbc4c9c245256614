/*
 * Drives the LED of one DRAM module over SMBus through the CPUID SDK. The constructor reads the
 * module's part number and manufacturer from its SPD slot once, and Accept reports them to a
 * visitor as a ModuleLed sensor entry. SetLed turns a brightness and mode into register writes at
 * the stored controller index and bus address. A null SDK leaves the identity strings null and
 * turns every write into a no-op.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Dram
{
    internal class DramLedDevice
    {
        private readonly int spdIndex;
        private readonly int controllerIndex;
        private readonly byte address;
        private readonly CPUIDSDK sdk;

        private readonly string partNumber;
        private readonly string manufacturer;
        private readonly string firmwareVersion;

        private const byte smbusBaseAddress = 0xb0;
        private const byte brightnessRegister = 0xa0;
        private const byte platoIntervalRegister = 0xa5;
        private const byte slopeIntervalRegister = 0xa4;
        private const byte versionRegister = 0xa7;

        /// <summary>
        /// The identity strings are fetched only here, so later reads never refresh them.
        /// </summary>
        internal DramLedDevice(CPUIDSDK sdk, int spdIndex, int controllerIndex, byte address)
        {
            this.spdIndex = spdIndex;
            this.controllerIndex = controllerIndex;
            this.address = address;
            this.sdk = sdk;
            if (this.sdk != null)
            {
                partNumber = this.sdk.GetSPDModulePartNumber(spdIndex);
                manufacturer = this.sdk.GetSPDModuleManufacturer(spdIndex);
            }
        }

        /// <summary>
        /// A new DeviceInstance is built on each access, keyed by the part number fixed at
        /// construction.
        /// </summary>
        public DeviceInstance DeviceInstance => new DeviceInstance("dramled", "1b1c", partNumber);

        public string PartNumber => partNumber;

        public Task Accept(ISensorVisitor visitor)
        {
            // The payload is the manufacturer and part number joined by one space, serialized to
            // bytes.
            var deviceData = new DeviceCommunicationData(DeviceInstance,
                DramPathTokenParser.Instance.CreateToken(DramSensorType.ModuleLed),
                ByteDataSerializer.ConvertToBytes(string.Format("{0} {1}", manufacturer, partNumber)));
            visitor.Visit(deviceData);

            // All work is synchronous, so an already completed task is returned.
            return CompletedTask.Empty;
        }

        public void SetLed(byte brightness, DramLedMode mode)
        {
            // Only Normal mode uses brightness; any other mode ignores it and writes 0x0a to both
            // the slope and plateau interval registers.
            if (mode == DramLedMode.Normal)
            {
                WriteSMBus(brightnessRegister, ConvertBrightness(brightness));
            }
            else
            {
                WriteSMBus(slopeIntervalRegister, 0x0a);
                WriteSMBus(platoIntervalRegister, 0x0a);
            }
        }

        private void WriteSMBus(byte register, byte value)
        {
            if (sdk != null)
            {
                sdk.WriteSMBus(controllerIndex, address, (uint)register, value);
            }
        }

        private byte ConvertBrightness(int input)
        {
            // The scale is inverted: input 0 gives 63 (0x3f), 100 gives 0, and 50 gives 31.5,
            // truncated to 31.
            return (byte)(((100.0 - input) / 100) * 0x3f);
        }
    }
}
