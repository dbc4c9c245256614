// Stands in for the firmware loader library's liquid cooler update: it checks the cancel event and the image file, then finds no device.
using System.IO;
using System.Threading;

namespace FirmwareUpdateLib.Asetek
{
    public class AsetekProFirmwareUpdateProcess
    {
        private readonly string fileName;
        private readonly ManualResetEvent cancelEvent;

        public AsetekProFirmwareUpdateProcess(string fileName, ManualResetEvent cancelEvent)
        {
            this.fileName = fileName;
            this.cancelEvent = cancelEvent;
        }

        /// <summary>
        /// Throws AsetekUpdateException: Canceled when the event is set, FileNotFound, else
        /// DeviceNotFound.
        /// </summary>
        public void UpdateFirmware()
        {
            if (this.cancelEvent.WaitOne(0))
            {
                throw new AsetekUpdateException(AsetekExceptionType.Canceled);
            }

            if (!File.Exists(this.fileName))
            {
                throw new AsetekUpdateException(AsetekExceptionType.FileNotFound);
            }

            throw new AsetekUpdateException(AsetekExceptionType.DeviceNotFound);
        }
    }
}
