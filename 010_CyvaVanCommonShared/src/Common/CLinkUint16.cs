namespace CyvaVan.Common
{
    /// <summary>
    /// A 16-bit value split into its high and low byte, as the devices send them.
    /// </summary>
    public struct CLinkUint16
    {
        public CLinkUint16(ushort value)
        {
            this.HighByte = (byte)(value >> 8);
            this.LowByte = (byte)(value & 0xFF);
        }

        public CLinkUint16(byte highByte, byte lowByte)
        {
            this.HighByte = highByte;
            this.LowByte = lowByte;
        }

        public byte HighByte { get; }

        public byte LowByte { get; }

        public ushort ToUInt16()
        {
            return (ushort)((this.HighByte << 8) | this.LowByte);
        }
    }
}
