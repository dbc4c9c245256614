using System;
using System.IO;
using System.Linq;
using System.Threading;
using HidSharp;

namespace HumanInterfaceDevice
{
    /// <summary>
    /// One HID device, found by its device path through the manager and opened on demand. Reports
    /// carry the report ID in byte 0.
    /// </summary>
    public class HidDevice : IDisposable
    {
        private const int ReadTimeoutMilliseconds = 1000;

        private readonly HidSharp.HidDevice device;
        private HidStream stream;

        public HidDevice(string deviceId, IHidDeviceManager deviceManager)
        {
            this.DeviceId = deviceId;
            this.device = deviceManager.GetDevice(deviceId);
            this.Capabilities = new HidCapabilities(this.device.GetMaxOutputReportLength());
            this.VersionNumber = (ushort)this.device.ReleaseNumberBcd;
            this.Protocol = this.ReadSerialNumber();
        }

        public string DeviceId { get; }

        public HidCapabilities Capabilities { get; }

        /// <summary>
        /// The protocol tag ("P01", "P02", ...) the firmware reports as its serial number string;
        /// empty when it reports none.
        /// </summary>
        public string Protocol { get; }

        public ushort VersionNumber { get; }

        public bool IsOpen => this.stream != null;

        public void Open(HidDeviceAccess access)
        {
            var configuration = new OpenConfiguration();
            configuration.SetOption(OpenOption.Exclusive, access == HidDeviceAccess.ReadWrite);
            this.stream = this.device.Open(configuration);
        }

        public void Close()
        {
            this.stream?.Dispose();
            this.stream = null;
        }

        /// <summary>
        /// Waits for the next input report as long as it takes.
        /// </summary>
        public byte[] GetInputReportData()
        {
            this.stream.ReadTimeout = Timeout.Infinite;
            return this.stream.Read();
        }

        /// <summary>
        /// Throws TimeoutException when no input report comes within a second.
        /// </summary>
        public byte[] GetInputReportDataTimeout()
        {
            this.stream.ReadTimeout = ReadTimeoutMilliseconds;
            return this.stream.Read();
        }

        public void SendOutputReportData(byte[] data)
        {
            this.stream.Write(data);
        }

        public OutputReport CreateOutputReport(byte reportId)
        {
            var buffer = new byte[this.Capabilities.OutputReportByteLength];
            buffer[0] = reportId;
            return new OutputReport(buffer);
        }

        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Reads the hexadecimal digits after a four-character tag such as "rev_" that starts at
        /// index; 0 when the tag is absent (index -1).
        /// </summary>
        protected ushort ParseHexId(string text, int index)
        {
            if (index < 0)
            {
                return 0;
            }

            var digits = new string(text.Skip(index + 4).TakeWhile(Uri.IsHexDigit).Take(4).ToArray());
            return digits.Length == 0 ? (ushort)0 : Convert.ToUInt16(digits, 16);
        }

        private string ReadSerialNumber()
        {
            try
            {
                return this.device.GetSerialNumber();
            }
            catch (IOException)
            {
                return string.Empty;
            }
        }
    }
}
