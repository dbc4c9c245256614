// Stands in for the firmware loader library's bootloader update: it checks the image file and the connection, then fails, as the bootloader protocol is not here.
using System;
using System.IO;
using CyvaVan.Common.Shared.Communication;
using FirmwareUpdateLib.Barbuda;

namespace FirmwareUpdateLib.FirmwareUpdate
{
    public abstract class BootloaderUpdateProcess
    {
        private readonly IHidCommunication communication;
        private readonly string fileName;

        protected BootloaderUpdateProcess(IHidCommunication communication, string fileName)
        {
            this.communication = communication;
            this.fileName = fileName;
        }

        public event EventHandler<FirmwareUpdateProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Throws FirmwareUpdateException: FileNotFound, DeviceNotFound when the bootloader does
        /// not open, else ProtocolUnavailable once the transfer would start.
        /// </summary>
        public void UpdateFirmware()
        {
            if (!File.Exists(this.fileName))
            {
                throw new FirmwareUpdateException(FirmwareUpdateException.ErrorCode.FileNotFound);
            }

            if (!this.communication.OpenConnection())
            {
                throw new FirmwareUpdateException(FirmwareUpdateException.ErrorCode.DeviceNotFound);
            }

            try
            {
                this.ProgressChanged?.Invoke(this, new FirmwareUpdateProgressEventArgs(0));
                throw new FirmwareUpdateException(FirmwareUpdateException.ErrorCode.ProtocolUnavailable);
            }
            finally
            {
                this.communication.CloseConnection();
            }
        }
    }
}
