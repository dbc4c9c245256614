/*
 * Holds a fixed-size report buffer and a write position for derived command builders. Each Add
 * method writes at the position and advances it, with no bounds check beyond the array's own.
 */
using CyvaVan.Common;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua {
    internal abstract class BarbudaAntiguaOutputBufferBuilder {
        private readonly byte[] bufferData;
        private int pos;

        protected BarbudaAntiguaOutputBufferBuilder() {
            // BufferSize is read here, before the derived constructor runs, so an override must
            // not depend on derived fields.
            bufferData = new byte[BufferSize];
            pos = 0;
        }

        public abstract int BufferSize { get; }
        public byte[] BufferData => bufferData;

        public int Position {
            get { return pos; }
            protected set { pos = value; }
        }

        public int Delay { get; protected set; }

        protected void AddByte(byte data) {
            bufferData[pos++] = data;
        }

        protected void AddBytes(byte[] data) {
            for (var index = 0; index < data.Length; index++) {
                bufferData[pos++] = data[index];
            }
        }

        protected void AddInt(int value) {
            // Only the low 16 bits are kept, so values outside the ushort range wrap.
            AddUint16((ushort)(value & 0xFFFF));
        }

        protected void AddUint16(ushort value) {
            var cLinkUint16 = new CLinkUint16(value);
            bufferData[pos++] = cLinkUint16.HighByte;
            bufferData[pos++] = cLinkUint16.LowByte;
        }
    }
}
