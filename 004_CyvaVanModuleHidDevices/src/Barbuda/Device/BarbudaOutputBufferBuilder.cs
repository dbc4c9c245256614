/*
 * Builds the command payload for a Barbuda request by appending fields after a leading command
 * code. CreateOutputBuilderForCommand writes the code first, so later setters land after it in the
 * order they are called. That call order must therefore match the field order the device expects.
 * SetCommandCode also picks a Delay per command, and BarbudaHidCommunicationHandler sends the
 * finished BufferData after a zero prefix byte.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;

namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    using System;
    using CyvaVan.Common.DevicesDefinitions;
    using HidDevices.Barbuda.Definitions;
    using HidDevices.BarbudaAntigua;

    internal class BarbudaOutputBufferBuilder : BarbudaAntiguaOutputBufferBuilder
    {
        public override int BufferSize
        {
            get { return 63; }
        }

        public static BarbudaOutputBufferBuilder CreateOutputBuilderForCommand(BarbudaCommandCode code)
        {
            return new BarbudaOutputBufferBuilder().SetCommandCode(code);
        }

        public BarbudaOutputBufferBuilder()
        {
        }

        public BarbudaOutputBufferBuilder SetCommandCode(BarbudaCommandCode code)
        {
            // This writes at the current Position, so calling it on a builder that already holds
            // data places the code mid-buffer; the factory calls it first.
            BufferData[Position++] = (byte) code;
            // Delay is chosen per command group and is longest for LED trigger and group clear.
            // Any command not listed resets it to 0, even if it was set earlier.
            switch (code)
            {
                case BarbudaCommandCode.WRITE_DEVICE_ID:
                case BarbudaCommandCode.WRITE_LED_BRIGHTNESS:
                case BarbudaCommandCode.WRITE_LED_COUNT:
                    Delay = 25;
                    break;
                case BarbudaCommandCode.WRITE_FAN_POWER:
                case BarbudaCommandCode.WRITE_FAN_SPEED:
                case BarbudaCommandCode.WRITE_FAN_CURVE:
                    Delay = 45;
                    break;
                case BarbudaCommandCode.WRITE_LED_TRIGGER:
                case BarbudaCommandCode.WRITE_LED_GROUPS_CLEAR:
                    Delay = 245;
                    break;
                default:
                    Delay = 0;
                    break;
            }
            return this;
        }

        public BarbudaOutputBufferBuilder SetValue(byte value)
        {
            AddByte(value);
            return this;
        }

        public BarbudaOutputBufferBuilder SetDeviceId(UInt32 value)
        {
            // BitConverter follows host byte order, and reversing puts the most significant byte
            // first on little-endian hosts, so 0x01020304 is sent as 01 02 03 04.
            var bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            AddBytes(bytes);
            return this;
        }
        
        public BarbudaOutputBufferBuilder SetFanIndex(BarbudaFanIndexType index)
        {
            AddByte((byte)index);
            return this;
        }

        public BarbudaOutputBufferBuilder SetFanSpeed(ushort value)
        {
            AddUint16(value);
            return this;
        }

        public BarbudaOutputBufferBuilder SetExternalTemperature(double value)
        {
            // The value is sent in hundredths; the cast truncates toward zero, so 25.678 becomes
            // 2567 and -1.239 becomes -123.
            AddInt((int)(100 * value));
            return this;
        }

        public BarbudaOutputBufferBuilder SetFanCurveData(BarbudaFanSpeedTempPresetData presetData)
        {
            // All temperatures go first, each multiplied by 100 (40 becomes 4000), followed by all
            // fan points unscaled. The two arrays are not interleaved, and their lengths are not
            // checked against each other.
            for (int i = 0; i < presetData.TempValues.Length; i++)
            {
                AddInt(100 * presetData.TempValues[i]);
            }
            for (int i = 0; i < presetData.FanPoints.Length; i++)
            {
                AddInt(presetData.FanPoints[i]);
            }
            return this;
        }

        public BarbudaOutputBufferBuilder SetTempIndex(BarbudaTempIndexType index)
        {
            AddByte((byte)index);
            return this;
        }

        public BarbudaOutputBufferBuilder SetVoltageIndex(BarbudaVoltageIndexType index)
        {
            AddByte((byte)index);
            return this;
        }

        public BarbudaOutputBufferBuilder SetLedStripeIndex(BarbudaLedStripIndexType stripIndex)
        {
            AddByte((byte) stripIndex);
            return this;
        }

        public BarbudaOutputBufferBuilder SetRGBColor(byte r, byte g, byte b)
        {
            // Channel order is red, then green, then blue.
            AddByte(r);
            AddByte(g);
            AddByte(b);
            return this;
        }

        public BarbudaOutputBufferBuilder SetLedSequence(BarbudaAntiguaLedCommand command)
        {
            AddBytes(command.ToByteArray());
            return this;
        }

        public BarbudaOutputBufferBuilder SetGroupLed(BarbudaAntiguaGroupLedCommand command)
        {
            AddBytes(command.ToByteArray());
            return this;
        }
    }
}
