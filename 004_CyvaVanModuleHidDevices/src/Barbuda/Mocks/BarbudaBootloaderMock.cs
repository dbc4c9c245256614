/*
 * Stands in for a bootloader device that reports a given serial and a fixed version. A firmware
 * update only simulates progress, then invokes the supplied finish callback.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using CyvaVan.Module.HidDevices.Models;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
    public class BarbudaBootloaderMock : IBarbudaBootloaderDevice
    {
        private readonly Action onBootloadFinished;

        public string Serial { get; private set; }
        public string BootloaderVersion { get { return "1.1"; } }

        public BarbudaBootloaderMock(string serial, Action onBootloadFinished)
        {
            this.onBootloadFinished = onBootloadFinished;

            Serial = serial;
        }

        public void Dispose()
        {
        }

        public void RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError)
        {
            // Blocks the calling thread for about two seconds while reporting 5 to 100 in steps of
            // 5; the file name is never read and onError is never called.
            for (int count = 5; count <= 100; count += 5)
            {
                Task.Delay(100).Wait();
                onProgressChanged(count);
            }

            onBootloadFinished();
        }
    }
}
