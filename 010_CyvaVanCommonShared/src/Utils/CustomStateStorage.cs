/*
 * Dictionary keyed by device instance, with an upsert helper and a lookup helper that falls back
 * to a default.
 */
using System.Collections.Generic;

using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Utils
{
    public class CustomStateStorage<T> : Dictionary<DeviceInstance, T>
    {
        /// <summary>
        /// Hides Dictionary.Add so a repeated key overwrites the old value instead of throwing.
        /// This only applies when called through this type; a Dictionary reference reaches the base
        /// Add.
        /// </summary>
        public void Add(DeviceInstance instance, T state)
        {
            if (ContainsKey(instance))
            {
                this[instance] = state;
            }
            else
            {
                base.Add(instance, state);
            }
        }

        public T Get(DeviceInstance instance, T defaultValue)
        {
            var result = defaultValue;
            if (ContainsKey(instance))
            {
                result = this[instance];
            }
            return result;
        }
    }
}
