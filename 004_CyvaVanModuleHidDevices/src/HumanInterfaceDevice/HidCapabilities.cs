namespace HumanInterfaceDevice
{
    public class HidCapabilities
    {
        public HidCapabilities(int outputReportByteLength)
        {
            this.OutputReportByteLength = outputReportByteLength;
        }

        /// <summary>
        /// The length of an output report including its report ID byte; 0 when the device takes
        /// none.
        /// </summary>
        public int OutputReportByteLength { get; }
    }
}
