/*
 * Talks to a supply through the SI USB bridge at the index it was enumerated with. Every operation
 * sends page, command and data bytes in one WriteAndRead call and gets the reply bytes back.
 * Sensor reads look the command up by sensor type and decode the two-byte reply as a Linear11
 * value. The model string is read once from page 0 and cached, and the fan and over-current writes
 * go to page 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using SIUSBXpWrapper;

namespace CyvaVan.Devices.Zalvivo.Factories
{
    /// <summary>
    /// A supply behind the USB bridge, spoken to with power-management bus commands: a request is
    /// the rail (page), the command and its data; the reply is the command's value.
    /// </summary>
    internal class ZalvivoBridgeDevice : ZalvivoDevice
    {
        private const byte FanCommand = 0x3B;
        private const byte ModelCommand = 0x9A;
        private const byte FanModeCommand = 0xF0;
        private const byte OverCurrentLimitCommand = 0xE8;

        /// <summary>
        /// A sensor type missing from this table makes ReadSensor throw KeyNotFoundException before
        /// anything is sent.
        /// </summary>
        private static readonly Dictionary<ZalvivoSensorType, byte> ReadCommands = new Dictionary<ZalvivoSensorType, byte>
        {
            { ZalvivoSensorType.VoltageIn, 0x88 }, { ZalvivoSensorType.CurrentIn, 0x89 }, { ZalvivoSensorType.VoltageOut, 0x8B },
            { ZalvivoSensorType.CurrentOut, 0x8C }, { ZalvivoSensorType.Temperature, 0x8D }, { ZalvivoSensorType.TemperatureA, 0x8E },
            { ZalvivoSensorType.FanSpeed, 0x90 }, { ZalvivoSensorType.PowerOut, 0x96 }, { ZalvivoSensorType.PowerIn, 0x97 },
            { ZalvivoSensorType.PowerOutTotal, 0xEE },
        };

        private readonly int index;
        private string model;

        public ZalvivoBridgeDevice(SI_DeviceInfo info)
            : base(info.Pid, info.Serial)
        {
            this.index = info.Index;
        }

        public override string Model
        {
            // The reply is decoded as ASCII with trailing NUL padding stripped; once cached, later
            // reads of Model send nothing.
            get { return this.model ?? (this.model = Encoding.ASCII.GetString(this.Transfer(0, ModelCommand)).TrimEnd('\0')); }
        }

        protected override double ReadSensor(ZalvivoSensorType sensor, ZalvivoPageType rail)
        {
            byte[] reply = this.Transfer((byte)rail, ReadCommands[sensor]);
            // Only the first two reply bytes are used, in host byte order; a reply shorter than
            // two bytes makes BitConverter throw.
            return FromLinear11(BitConverter.ToUInt16(reply, 0));
        }

        protected override void WriteFan(ZalvivoNativeFanModeType mode, byte power)
        {
            // The mode is written first, and the power byte is sent only in manual mode, so in
            // other modes the power argument goes unused.
            this.Transfer(0, FanModeCommand, (byte)mode);
            if (mode == ZalvivoNativeFanModeType.Manual)
            {
                this.Transfer(0, FanCommand, power);
            }
        }

        protected override void WriteOverCurrentLimit(ZalvivoOutput12VIndexType channel, int limit)
        {
            this.Transfer(0, OverCurrentLimitCommand, (byte)channel, (byte)limit);
        }

        /// <summary>
        /// An 11-bit signed mantissa times two to a 5-bit signed exponent (the high bits).
        /// </summary>
        private static double FromLinear11(ushort value)
        {
            // Shifting left five bits and casting to short keeps the low 11 bits with their sign,
            // and the arithmetic shift back sign-extends them; the exponent is the top five bits,
            // sign-extended the same way. For example, 0xF064 gives mantissa 100 and exponent -2,
            // so 25.
            int mantissa = (short)(value << 5) >> 5;
            int exponent = (short)value >> 11;
            return mantissa * Math.Pow(2, exponent);
        }

        private byte[] Transfer(byte page, byte command, params byte[] data)
        {
            // The page and command come before the data bytes; for the over-current write, the
            // bytes sent are 0, 0xE8, channel and limit.
            return SI_Devices.WriteAndRead(this.index, new[] { page, command }.Concat(data).ToArray());
        }
    }
}
