// Stands in for the USB bridge library's read failure: raised when a device cannot be reached or does not answer.
using System;

namespace SiUSBXpWrapper
{
    public class USBDeviceReadException : Exception
    {
        public USBDeviceReadException(string message)
            : base(message)
        {
        }
    }
}
