using System;
using System.Threading;

namespace CyvaVan.Common
{
    /// <summary>
    /// Held while a device is talked to, so that one device access runs at a time in the
    /// process. Not bound to a thread: it may be released after an await.
    /// </summary>
    public sealed class ElmetecThreadDevicesGuardLock : IDisposable
    {
        private static SemaphoreSlim devicesLock = new SemaphoreSlim(1, 1);

        private SemaphoreSlim held;

        public ElmetecThreadDevicesGuardLock()
        {
            var current = devicesLock;
            current.Wait();
            this.held = current;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref this.held, null)?.Release();
        }

        /// <summary>
        /// Drops the lock of this run; a later start gets a fresh one.
        /// </summary>
        public static void DisposeStatics()
        {
            Interlocked.Exchange(ref devicesLock, new SemaphoreSlim(1, 1)).Dispose();
        }
    }
}
