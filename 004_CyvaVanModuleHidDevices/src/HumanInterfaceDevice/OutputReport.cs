using HumanInterfaceDevice.Types;

namespace HumanInterfaceDevice
{
    /// <summary>
    /// An output report buffer, report ID in byte 0, filled by visitors.
    /// </summary>
    public class OutputReport
    {
        public OutputReport(byte[] buffer)
        {
            this.Data = new ReportData(buffer);
        }

        public ReportData Data { get; }
    }
}
