using System;
using System.Linq;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Common.Shared.DataSerialization
{
    /// <summary>
    /// Packs the enum values of a path into one number: each of the family's enum types is a
    /// digit whose base is its count of values plus one, and zero marks a type the path lacks.
    /// The order of the types given to the constructor fixes the code, so it must not change.
    /// </summary>
    public abstract class BaseDevicePathTokenParser
    {
        private readonly Type[] types;
        private readonly long[][] values;

        protected BaseDevicePathTokenParser(Type[] allTypes)
        {
            this.types = allTypes;
            this.values = allTypes.Select(t => Enum.GetValues(t).Cast<object>().Select(v => Convert.ToInt64(v)).Distinct().OrderBy(v => v).ToArray()).ToArray();
        }

        public DevicePathToken CreateToken(params Enum[] path)
        {
            long code = 0;
            foreach (var item in path)
            {
                int slot = Array.IndexOf(this.types, item.GetType());
                if (slot < 0)
                {
                    throw new ArgumentException($"{item.GetType().Name} is no part of this path.", nameof(path));
                }

                long digit = Array.IndexOf(this.values[slot], Convert.ToInt64(item)) + 1;
                code += digit * this.Weight(slot);
            }

            return new DevicePathToken(code);
        }

        /// <summary>
        /// The path's value of the enum type T, or default(T) when the path has none.
        /// </summary>
        public T GetEnumValue<T>(DevicePathToken token) where T : struct, IConvertible
        {
            int slot = Array.IndexOf(this.types, typeof(T));
            long digit = slot < 0 ? 0 : token.PathCode / this.Weight(slot) % (this.values[slot].Length + 1);
            return digit == 0 ? default(T) : (T)Enum.ToObject(typeof(T), this.values[slot][digit - 1]);
        }

        private long Weight(int slot)
        {
            long weight = 1;
            for (int i = 0; i < slot; i++)
            {
                weight *= this.values[i].Length + 1;
            }

            return weight;
        }
    }
}
