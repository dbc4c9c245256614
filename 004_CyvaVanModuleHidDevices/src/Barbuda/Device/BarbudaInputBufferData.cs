/*
 * Reads fields from a response payload whose byte 0 is the report status; the handler has already
 * stripped the report prefix. Which getter applies depends on the command the response answers,
 * since several getters read the same offset.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    using Core;
    using HidDevices.Barbuda.Definitions;
    using HidDevices.BarbudaAntigua;

    public class BarbudaInputBufferData : BarbudaAntiguaBufferDataBase
    {
        public BarbudaInputBufferData(byte[] inputBuffer) : base(inputBuffer)
        {
        }

        public BarbudaAntiguaOutputReportStatus GetReportStatus()
        {
            return (BarbudaAntiguaOutputReportStatus) inputBuffer[0];
        }

        public BarbudaFanStateCode[] GetFanMask()
        {
            return this.DoGetMask<BarbudaFanStateCode>(6);
        }

        public BarbudaTempStateCode[] GetTempMask()
        {
            return this.DoGetMask<BarbudaTempStateCode>(4);
        }

        /// <summary>
        /// The raw value is in hundredths of a degree, so 2534 gives 25.34.
        /// </summary>
        public double GetTempValue()
        {
            return GetUint16Value(1) / 100d;
        }

        /// <summary>
        /// The raw value is in thousandths, so 12050 gives 12.05.
        /// </summary>
        public double GetVoltageValue()
        {
            return GetUint16Value(1) / 1000d;
        }

        /// <summary>
        /// This reads the same byte as GetGroupIndex; only the request that produced the response
        /// decides what it means.
        /// </summary>
        public byte GetFanPower()
        {
            return inputBuffer[1];
        }

        public ushort GetFanSpeed()
        {
            return GetUint16Value(1);
        }

        public byte GetGroupIndex()
        {
            return inputBuffer[1];
        }

        public LedStripStateCode[] GetLedStripMask()
        {
            return this.DoGetMask<LedStripStateCode>(2);
        }
    }
}
