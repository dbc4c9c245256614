/*
 * Sends builder-made output reports to one Antigua HID device and reads its input reports, opening
 * the device for read-write on first use. Outgoing data is shifted right by one byte, leaving byte
 * 0 as zero, and the first byte of each incoming report is dropped. As a result, the builder's
 * buffer and AntiguaInputBufferData both start at payload offset 0.
 */
using System;
using System.Linq;
using CyvaVan.Module.HidDevices.Antigua.Definitions;
using CyvaVan.Module.HidDevices.BarbudaAntigua;

namespace CyvaVan.Module.HidDevices.Antigua.Device {
    internal class AntiguaHidCommunicationHandler : IDisposable {
        private readonly BarbudaAntiguaHidDevice hidDevice;

        public AntiguaHidCommunicationHandler(BarbudaAntiguaHidDevice hidDevice) {
            this.hidDevice = hidDevice;
        }

        public BarbudaAntiguaHidDevice HidDevice => hidDevice;

        public void WriteOutputBufferBuilderData(AntiguaOutputBufferBuilder builder) {
            EnsureOpened();

            // A device that reports an output length of zero gets nothing sent and raises no
            // error. The report must hold the builder's buffer plus one byte, which is 64 bytes
            // for the 63-byte Antigua buffer; a shorter report makes Array.Copy throw.
            if (hidDevice.Capabilities.OutputReportByteLength > 0) {
                var data = builder.BufferData;
                var interalData = new byte[hidDevice.Capabilities.OutputReportByteLength];
                Array.Copy(data, 0, interalData, 1, data.Length);
                hidDevice.SendOutputReportData(interalData);
            }
        }

        public AntiguaInputBufferData ReadInputBufferData() {
            EnsureOpened();

            byte[] data;

            // Any read failure, timeouts included, surfaces as BarbudaAntiguaException, with the
            // original exception kept as the inner exception.
            try {
                data = hidDevice.GetInputReportDataTimeout();
            } catch (Exception ex) {
                throw new BarbudaAntiguaException("No response", ex);
            }

            return new AntiguaInputBufferData(data.Skip(1).ToArray());
        }

        public void Dispose() {
            hidDevice.Dispose();
        }

        /// <summary>
        /// After Close, the next read or write reopens the device through EnsureOpened.
        /// </summary>
        public void Close() {
            hidDevice.Close();
        }

        private void EnsureOpened() {
            if (!hidDevice.IsOpen) {
                hidDevice.Open(HumanInterfaceDevice.HidDeviceAccess.ReadWrite);
            }
        }
    }
}
