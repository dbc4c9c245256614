/*
 * Hands out one shared single-slot semaphore per ushort key, creating it on first request.
 */
using System.Collections.Generic;
using System.Threading;

namespace CyvaVan.Module.ValvoNia.CalvelinPro
{
    public class GuardsPool
    {
        private Dictionary<ushort, SemaphoreSlim> pool = new Dictionary<ushort, SemaphoreSlim>();
        public SemaphoreSlim GetGuard(ushort luid)
        {
            // Locking makes check-and-add atomic, so concurrent first requests for a key receive
            // one semaphore.
            lock (pool)
            {
                if (!pool.ContainsKey(luid))
                {
                    pool.Add(luid, new SemaphoreSlim(1));
                }

                return pool[luid];
            }
        }
    }
}
