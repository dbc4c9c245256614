// Stands in for the firmware loader library's liquid cooler update error and its kinds.
using System;

namespace FirmwareUpdateLib.Asetek
{
    public enum AsetekExceptionType
    {
        Canceled,
        FileNotFound,
        DeviceNotFound,
    }

    public class AsetekUpdateException : Exception
    {
        public AsetekUpdateException(AsetekExceptionType exceptionType)
            : base("Firmware update failed: " + exceptionType)
        {
            this.ExceptionType = exceptionType;
        }

        public AsetekExceptionType ExceptionType { get; }
    }
}
