/*
 * Reads Antigua fields from an input report whose byte 0 is the status: the group index at byte 1,
 * and a two-entry LED strip state mask from bytes 1 and 2.
 */
using CyvaVan.Module.HidDevices.BarbudaAntigua;

namespace CyvaVan.Module.HidDevices.Antigua.Device {
    public class AntiguaInputBufferData : BarbudaAntiguaBufferDataBase {
        private const int LedStripeCount = 2;

        public AntiguaInputBufferData(byte[] inputBuffer) : base(inputBuffer) { }

        public byte GetGroupIndex()
        {
            return inputBuffer[1];
        }

        public LedStripStateCode[] GetLedStripMask()
        {
            return DoGetMask<LedStripStateCode>(LedStripeCount);
        }
    }
}
