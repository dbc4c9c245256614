/*
 * Builds Antigua command reports in a 63-byte buffer. The command code goes first, then each
 * setter appends its fields in call order, so callers must chain setters in the layout the command
 * expects. Setting the command also picks a Delay: 25 for ID, brightness and count writes, 50 for
 * trigger and group clear, and 0 otherwise.
 */
using System;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Module.HidDevices.Antigua.Definitions;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.BarbudaAntigua;

namespace CyvaVan.Module.HidDevices.Antigua.Device {
    internal class AntiguaOutputBufferBuilder : BarbudaAntiguaOutputBufferBuilder {
        public override int BufferSize => 63;

        public static AntiguaOutputBufferBuilder CreateOutputBuilderForCommand(AntiguaCommandCode code) {
            return new AntiguaOutputBufferBuilder().SetCommandCode(code);
        }

        public AntiguaOutputBufferBuilder SetCommandCode(AntiguaCommandCode code) {
            // This writes at the current Position rather than at index 0, so it must be the first
            // call; CreateOutputBuilderForCommand ensures that.
            BufferData[Position++] = (byte) code;

            switch (code) {
                case AntiguaCommandCode.WRITE_DEVICE_ID:
                case AntiguaCommandCode.WRITE_LED_BRIGHTNESS:
                case AntiguaCommandCode.WRITE_LED_COUNT:
                    Delay = 25;
                    break;
                case AntiguaCommandCode.WRITE_LED_TRIGGER:
                case AntiguaCommandCode.WRITE_LED_GROUPS_CLEAR:
                    Delay = 50;
                    break;
                default:
                    Delay = 0;
                    break;
            }
            return this;
        }

        public AntiguaOutputBufferBuilder SetValue(byte value) {
            AddByte(value);
            return this;
        }

        public AntiguaOutputBufferBuilder SetExternalTemperature(double value) {
            // Scales to hundredths, truncates toward zero, then keeps the low 16 bits: 25.5 gives
            // 2550, and -1.5 gives -150, which is sent as 0xFF6A.
            var intValue = (int) (100*value);
            AddInt(intValue);
            return this;
        }

        public AntiguaOutputBufferBuilder SetDeviceId(uint value) {
            // Reversing the BitConverter bytes puts the most significant byte first on a
            // little-endian host. So 0x12345678 goes out as 12 34 56 78, the same order
            // GetDeviceId reads back.
            var bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            AddBytes(bytes);
            return this;
        }

        public AntiguaOutputBufferBuilder SetLedStripeIndex(AntiguaLedStripIndexType stripIndex) {
            AddByte((byte) stripIndex);
            return this;
        }

        public AntiguaOutputBufferBuilder SetRGBColor(byte r, byte g, byte b) {
            AddByte(r);
            AddByte(g);
            AddByte(b);
            return this;
        }

        public AntiguaOutputBufferBuilder SetLedSequence(BarbudaAntiguaLedCommand command) {
            var data = command.ToByteArray();
            AddBytes(data);
            return this;
        }

        public AntiguaOutputBufferBuilder SetGroupLed(BarbudaAntiguaGroupLedCommand command) {
            var data = command.ToByteArray();
            AddBytes(data);
            return this;
        }
    }
}
