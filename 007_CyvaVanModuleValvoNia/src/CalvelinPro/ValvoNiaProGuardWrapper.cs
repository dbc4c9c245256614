/*
 * Serializes access per device: construction blocks on the semaphore shared by its Luid, and
 * Dispose frees it for the next waiter.
 */
using System;
using CyvaVan.Module.ValvoNia.AsetekPro;

namespace CyvaVan.Module.ValvoNia.CalvelinPro
{
    using System.Threading;

    public class ValvoNiaProGuardWrapper : IDisposable
    {
        private ValvoNiaProDevice device;
        private SemaphoreSlim semaphore;

        /// <summary>
        /// Static, so all wrappers share one pool and equal Luids get one guard.
        /// </summary>
        private static GuardsPool guardsPool = new GuardsPool();

        public ValvoNiaProGuardWrapper(ValvoNiaProDevice device)
        {
            this.device = device;
            semaphore = guardsPool.GetGuard(device.Luid);
            semaphore.Wait();
        }

        public ValvoNiaProDevice Device
        {
            get { return device; }
        }

        public void Dispose()
        {
            semaphore.Release();
        }
    }
}
