/*
 * Sends the pro protocol's commands over one ProDeviceHidCommunicationHandler and decodes their
 * replies. Each public method gets a builder for its command code from the subclass, fills in the
 * parameters and passes it to Send. Send does one request-and-reply exchange and checks the status
 * byte. Read methods decode the bytes after the status; write methods discard the reply.
 */
using System;
using System.IO;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// The pro protocol commands. Every reply starts with a status byte, 0 for success; any other
    /// status throws.
    /// </summary>
    internal abstract class ProDeviceDataProcessor : IDisposable
    {
        private readonly ProDeviceHidCommunicationHandler hidCommunicationHandler;

        protected ProDeviceDataProcessor(ProDeviceHidCommunicationHandler hidCommunicationHandler)
        {
            this.hidCommunicationHandler = hidCommunicationHandler;
        }

        public HidDevice HidDevice
        {
            get { return this.hidCommunicationHandler.HidDevice; }
        }

        public string ReadFirmwareVersion()
        {
            var reply = this.Send(this.CreateBuilder(ProDeviceCommandCode.ReadFirmwareVersion));
            // Reply bytes 1 to 3 are joined with dots as decimals: a reply of 0, 2, 10, 5 gives
            // "2.10.5".
            return $"{reply[1]}.{reply[2]}.{reply[3]}";
        }

        public string ReadBootloaderVersion()
        {
            var reply = this.Send(this.CreateBuilder(ProDeviceCommandCode.ReadBootloaderVersion));
            // Only two parts here: a reply of 0, 1, 4 gives "1.4".
            return $"{reply[1]}.{reply[2]}";
        }

        /// <summary>
        /// Big-endian, as SetDeviceId writes it.
        /// </summary>
        public uint ReadDeviceId()
        {
            var reply = this.Send(this.CreateBuilder(ProDeviceCommandCode.ReadDeviceId));
            // Example: a reply of 0, 0x12, 0x34, 0x56, 0x78 gives 0x12345678.
            return (uint)((reply[1] << 24) | (reply[2] << 16) | (reply[3] << 8) | reply[4]);
        }

        public void WriteDeviceId(uint value)
        {
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteDeviceId).SetDeviceId(value));
        }

        public void EnterBootloader()
        {
            this.Send(this.CreateBuilder(ProDeviceCommandCode.StartFirmwareUpdate));
        }

        public void WriteLedColors(ProDeviceLedStripIndexType stripIndex, ProDeviceLedCommand command)
        {
            // ProDevice splits longer runs into chunks of ProDeviceLedCommand.MaxColors and sends
            // WriteLedTrigger after the last chunk.
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteLedColorValues).SetLedStripeIndex(stripIndex).SetLedSequence(command));
        }

        public void WriteLedGroupsClear(ProDeviceLedStripIndexType stripIndex)
        {
            // ProDevice sends this before it sets a strip's groups again, so no groups from the
            // previous set remain.
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteLedGroupsClear).SetLedStripeIndex(stripIndex));
        }

        public void WriteLedGroupSet(ProDeviceLedStripIndexType stripIndex, ProDeviceGroupLedCommand command)
        {
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteLedGroupSet).SetLedStripeIndex(stripIndex).SetGroupLed(command));
        }

        public void WriteLedExternalTemperature(ProDeviceLedStripIndexType stripIndex, byte groupIndex, double value)
        {
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteLedExternalTemp).SetLedStripeIndex(stripIndex).SetValue(groupIndex).SetExternalTemperature(value));
        }

        /// <summary>
        /// Shows what was written to the strip since the last trigger.
        /// </summary>
        public void WriteLedTrigger(ProDeviceLedStripIndexType stripIndex)
        {
            this.Send(this.CreateBuilder(ProDeviceCommandCode.WriteLedTrigger).SetLedStripeIndex(stripIndex));
        }

        public void Close()
        {
            // Only the HID stream is closed; the handler reopens it on the next command, so the
            // processor stays usable.
            this.hidCommunicationHandler.Close();
        }

        public void Dispose()
        {
            this.hidCommunicationHandler.Dispose();
        }

        /// <summary>
        /// Supplies the device's request layout for a command code; every command goes through it,
        /// so the subclass decides how the code and parameters are packed.
        /// </summary>
        protected abstract ProDeviceOutputBufferBuilder CreateBuilder(ProDeviceCommandCode code);

        private byte[] Send(ProDeviceOutputBufferBuilder builder)
        {
            // The handler strips the report id, so index 0 is the status byte.
            var reply = this.hidCommunicationHandler.WriteRead(builder.BufferData);
            if (reply[0] != 0)
            {
                // The message names the first byte of the request buffer and the status; the
                // caller gets no reply bytes.
                throw new IOException($"The device refused command {builder.BufferData[0]} with status {reply[0]}.");
            }

            return reply;
        }
    }
}
