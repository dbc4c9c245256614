/*
 * Wraps one BarbudaAntiguaHidDevice for request and response traffic. An output buffer from
 * BarbudaOutputBufferBuilder is sent as an output report, and the next input report becomes
 * BarbudaInputBufferData. Both directions open the device for read and write on demand, so callers
 * need no separate open step. A read timeout closes the device, so the next call reopens it.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    using System;
    using System.Linq;
    using HidDevices.BarbudaAntigua;
    using HumanInterfaceDevice;

    internal class BarbudaHidCommunicationHandler : IDisposable
    {
        private readonly BarbudaAntiguaHidDevice hidDevice;

        public BarbudaHidCommunicationHandler(BarbudaAntiguaHidDevice hidDevice)
        {
            this.hidDevice = hidDevice;
        }

        public BarbudaAntiguaHidDevice HidDevice
        {
            get { return hidDevice; }
        }

        public void WriteOutputBufferBuilderData(BarbudaOutputBufferBuilder builder)
        {
            EnsureOpened();
            var capabilities = hidDevice.Capabilities;
            // A device that reports no output report length silently gets nothing written.
            if (capabilities.OutputReportByteLength <= 0)
            {
                return;
            }

            var reportDataArray = builder.BufferData;
            // Byte 0 stays zero as the report prefix, and the payload starts at byte 1; the
            // builder's buffer must fit in the report length minus one, or Array.Copy throws.
            var bufferData = new byte[capabilities.OutputReportByteLength];
            Array.Copy(reportDataArray, 0, bufferData, 1, reportDataArray.Length);
            hidDevice.SendOutputReportData(bufferData);
        }

        public BarbudaInputBufferData ReadInputBufferData()
        {
            EnsureOpened();
            byte[] inputReportData;
            try
            {
                inputReportData = hidDevice.GetInputReportDataTimeout();
            }
            catch (Exception e)
            {
                if (e is TimeoutException)
                    hidDevice.Close();
                throw new BarbudaAntiguaException("No response", e);
            }
            //skip REPORT
            var inputBufferBytes = inputReportData.Skip(1).ToArray();
            return new BarbudaInputBufferData(inputBufferBytes);
        }

        public void Dispose()
        {
            hidDevice.Dispose();
        }

        public void Close()
        {
            hidDevice.Close();
        }

        private void EnsureOpened()
        {
            if (!hidDevice.IsOpen)
            {
                hidDevice.Open(HidDeviceAccess.ReadWrite);
            }
        }
    }
}
