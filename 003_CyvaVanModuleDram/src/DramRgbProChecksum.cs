/*
 * Computes a running CRC-8 (polynomial 0x07, not reflected) over the bytes passed to Add, starting
 * from an optional seed.
 */
namespace CyvaVan.Module.Dram
{
    internal class DramRgbProChecksum
    {
        #region Constructors

        public DramRgbProChecksum(int checksum = 0)
        {
            sum = checksum;
        }

        #endregion

        #region Public Methods

        public void Add(byte[] data)
        {
            foreach (var b in data)
            {
                Add(b);
            }
        }

        public void Add(int data)
        {
            sum ^= data;
            for (var i = 0; i < 8; ++i)
            {
                // & binds before ^, so the shifted value is cut to 8 bits and then XORed with 7 if
                // the old top bit was set. For example, Add(1) on a zero sum gives 0x07.
                sum = sum << 1 & 0xFF ^ ((sum & 0x80) > 0 ? 7 : 0);
            }
        }

        public bool Check(int checksum) => sum == checksum;

        public int Get() => sum;

        #endregion

        #region Private Fields

        private int sum = 0;

        #endregion
    }
}
