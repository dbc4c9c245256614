/*
 * Stands in for an Antigua bootloader. A firmware update reports progress 5, 10, … 100, with a
 * blocking 100 ms wait before each step, and then calls the finish callback.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Module.HidDevices.Antigua.Interface;

namespace CyvaVan.Module.HidDevices.Antigua.Mocks {
    public class AntiguaBootloaderMock: IAntiguaBootloaderDevice {
        private readonly Action onBootloadFinished;
        public string Serial { get; private set; }
        public string BootloaderVersion { get { return "1.1"; } }

        public AntiguaBootloaderMock(string serial, Action onBootloadFinished) {
            this.onBootloadFinished = onBootloadFinished;
            Serial = serial;
        }

        public void Dispose() { }

        /// <summary>
        /// All work runs synchronously, about two seconds, before an already completed task is
        /// returned.
        /// </summary>
        public Task RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError) {
            for (var i = 5; i <= 100; i += 5) {
                Task.Delay(100).Wait();
                onProgressChanged(i);
            }

            onBootloadFinished();

            return Task.FromResult((object)null);
        }
    }
}
