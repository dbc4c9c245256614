namespace CyvaVan.Common
{
    /// <summary>
    /// The standard CRC-32 (reflected polynomial 0xEDB88320, initial and final value 0xFFFFFFFF).
    /// </summary>
    internal static class Crc32
    {
        public static uint Compute(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
