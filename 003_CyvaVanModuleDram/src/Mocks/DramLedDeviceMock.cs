/*
 * Fake LED-capable module that reports its name and accepts LED commands. It computes register
 * values the same way the single-LED device does, but its WriteSMBus discards them. The part
 * number is derived from the index and the seven-bit address from the slot.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Dram.Mocks
{
    internal class DramLedDeviceMock
    {
        private const int controllerIndex = 0;

        private const byte smbusBaseAddress = 176;

        private const byte brightnessRegister = 160;

        private const byte platoIntervalRegister = 165;

        private const byte slopeIntervalRegister = 164;

        private const byte versionRegister = 167;

        private const string manufacturer = "Elmetec";

        private readonly int index;

        private readonly int slotIndex;

        private readonly string partNumber;

        public DeviceInstance DeviceInstance => new DeviceInstance("dramled", "1b1c", partNumber);

        public string PartNumber => partNumber;

        /// <summary>
        /// Slot 0 gives 88 and slot 1 gives 89.
        /// </summary>
        public byte SevenBitAddress => (byte)(88 + slotIndex);

        internal DramLedDeviceMock(int index, int slotIndex)
        {
            this.index = index;
            this.slotIndex = slotIndex;
            partNumber = $"CMU04MG7053D-{index}";
        }

        public Task Accept(ISensorVisitor visitor)
        {
            // Only the name entry is reported, with no sensor values.
            DeviceCommunicationData item = new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.Name), ByteDataSerializer.ConvertToBytes($"{manufacturer} {partNumber}"));
            visitor.Visit(item);
            return CompletedTask.Empty;
        }

        public void SetLed(byte brightness, DramLedMode mode)
        {
            // Brightness mode writes only the brightness register and returns. Other modes ignore
            // the brightness argument and write a fixed 10 to registers 164 and 165.
            if (mode == DramLedMode.Brightness)
            {
                WriteSMBus(160, ConvertBrightness(brightness));
                return;
            }
            WriteSMBus(164, 10);
            WriteSMBus(165, 10);
        }

        /// <summary>
        /// The empty body means every LED write on the mock has no effect.
        /// </summary>
        private void WriteSMBus(byte register, byte value)
        {
        }

        private byte ConvertBrightness(int input)
        {
            // Same inverse scaling as the real device: 20 gives 80/100 × 63 = 50.4, which becomes
            // 50.
            return (byte)((double)(100 - input) / 100.0 * 63.0);
        }
    }
}
