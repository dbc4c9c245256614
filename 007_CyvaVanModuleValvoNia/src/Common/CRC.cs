namespace CyvaVan.Common
{
    public static class CRC
    {
        /// <summary>
        /// CRC-16 with polynomial 0x1021 and initial value 0xFFFF over the bytes from offset to
        /// the end.
        /// </summary>
        public static ushort CRC16(byte[] data, int offset)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < data.Length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }

            return crc;
        }
    }
}
