/*
 * Decodes fields from a device input report whose byte 0 is the status code and whose payload
 * starts at byte 1. Each getter reads fixed offsets and throws IndexOutOfRangeException on a
 * buffer that is too short.
 */
using System;
using System.Linq;
using CyvaVan.Common;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua {
    public class BarbudaAntiguaBufferDataBase {
        protected readonly byte[] inputBuffer;

        protected BarbudaAntiguaBufferDataBase(byte[] inputBuffer) {
            this.inputBuffer = inputBuffer;
        }

        public ThreePositionVersion GetThreePositionVersion() {
            return new ThreePositionVersion(inputBuffer[1], inputBuffer[2], inputBuffer[3]);
        }

        public TwoPositionVersion GetTwoPositionVersion() {
            return new TwoPositionVersion(inputBuffer[1], inputBuffer[2]);
        }

        public uint GetDeviceId() {
            // Reads bytes 1 to 4 big-endian: 12 34 56 78 gives 0x12345678.
            return (uint)((inputBuffer[1] << 24) + (inputBuffer[2] << 16) + (inputBuffer[3] << 8) + inputBuffer[4]);
        }

        public BarbudaAntiguaOutputReportStatus GetReportStatus() {
            return (BarbudaAntiguaOutputReportStatus)inputBuffer[0];
        }

        /// <summary>
        /// The boxed byte can only be unboxed to byte or to an enum whose underlying type is byte;
        /// any other T throws InvalidCastException. A short buffer yields fewer entries.
        /// </summary>
        protected T[] DoGetMask<T>(int length) where T : IConvertible {
            return
                inputBuffer.Skip(1)
                           .Take(length)
                           .Select(b => (T) (object) b)
                           .ToArray();
        }

        protected ushort GetUint16Value(int startIndex = 1) {
            return new CLinkUint16(inputBuffer[startIndex + 1], inputBuffer[startIndex]).ToUInt16();
        }
    }
}
