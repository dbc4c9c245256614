using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace CyvaVan.Common
{
    /// <summary>
    /// One device at a time: every wrapper with the same device key shares one lock in the
    /// process. Dispose gives back what this wrapper still holds.
    /// </summary>
    public sealed class OnlyDeviceGuardWrapper : IDisposable
    {
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> locks = new ConcurrentDictionary<string, SemaphoreSlim>();

        private readonly SemaphoreSlim deviceLock;
        private int holds;

        public OnlyDeviceGuardWrapper(string deviceKey)
        {
            this.deviceLock = locks.GetOrAdd(deviceKey, key => new SemaphoreSlim(1, 1));
        }

        public void Wait()
        {
            this.deviceLock.Wait();
            Interlocked.Increment(ref this.holds);
        }

        public async Task WaitAsync()
        {
            await this.deviceLock.WaitAsync();
            Interlocked.Increment(ref this.holds);
        }

        public void Release()
        {
            Interlocked.Decrement(ref this.holds);
            this.deviceLock.Release();
        }

        public void Dispose()
        {
            while (Interlocked.Decrement(ref this.holds) >= 0)
            {
                this.deviceLock.Release();
            }

            Interlocked.Exchange(ref this.holds, 0);
        }
    }
}
