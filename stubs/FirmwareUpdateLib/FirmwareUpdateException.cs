// Stands in for the firmware loader library's update error, with the reason as its code.
using System;

namespace FirmwareUpdateLib.Barbuda
{
    public class FirmwareUpdateException : Exception
    {
        public FirmwareUpdateException(ErrorCode error)
            : base("Firmware update failed: " + error)
        {
            this.Error = error;
        }

        public enum ErrorCode
        {
            FileNotFound,
            DeviceNotFound,
            ProtocolUnavailable,
        }

        public ErrorCode Error { get; }
    }
}
