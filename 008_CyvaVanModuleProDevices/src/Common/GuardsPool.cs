using System.Collections.Generic;
using System.Threading;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// One lock per key for the whole process, so one holder per device at a time.
    /// </summary>
    internal class GuardsPool
    {
        private readonly Dictionary<string, SemaphoreSlim> pool = new Dictionary<string, SemaphoreSlim>();

        public SemaphoreSlim GetGuard(string devicePath)
        {
            lock (this.pool)
            {
                if (!this.pool.ContainsKey(devicePath))
                {
                    this.pool.Add(devicePath, new SemaphoreSlim(1));
                }

                return this.pool[devicePath];
            }
        }
    }
}
