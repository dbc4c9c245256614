using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    /// <summary>
    /// The last command bytes sent per target, so that a repeat of the same command is skipped.
    /// </summary>
    internal class CommandsCache<TKey>
    {
        private readonly Dictionary<TKey, byte[]> sent = new Dictionary<TKey, byte[]>();

        /// <summary>
        /// True, and the bytes recorded, when they differ from the last ones for this target.
        /// </summary>
        public bool CanSet(TKey key, byte[] command)
        {
            lock (this.sent)
            {
                if (this.sent.TryGetValue(key, out var last) && last.SequenceEqual(command))
                {
                    return false;
                }

                this.sent[key] = command.ToArray();
                return true;
            }
        }
    }
}
