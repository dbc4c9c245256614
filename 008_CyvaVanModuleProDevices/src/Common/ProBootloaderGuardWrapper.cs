using System;
using System.Threading;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// Holds a bootloader for one piece of work, so a poll and a firmware update never talk to
    /// it at once; construct it in a using block. A wrapper around null holds nothing.
    /// </summary>
    internal class ProBootloaderGuardWrapper<T> : IDisposable where T : IProBootloader
    {
        private static readonly GuardsPool guardsPool = new GuardsPool();
        private SemaphoreSlim semaphore;

        public T Bootloader { get; private set; }

        public ProBootloaderGuardWrapper<T> Init(T bootloader)
        {
            this.Bootloader = bootloader;
            if (bootloader != null)
            {
                this.semaphore = guardsPool.GetGuard(bootloader.Serial);
                this.semaphore.Wait();
            }

            return this;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref this.semaphore, null)?.Release();
        }
    }
}
