/*
 * Stores LED group state by key: Add overwrites an existing entry instead of throwing, and Get
 * returns the given default for a missing key.
 */
using System.Collections.Generic;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Led
{
	public class LedGroupStateStorage<T> : Dictionary<LedGroupStateKey, T>
	{
		/// <summary>
		/// This hides Dictionary.Add rather than overriding it, so a call through a
		/// Dictionary-typed reference still throws on a duplicate key.
		/// </summary>
		public void Add(LedGroupStateKey instance, T state)
		{
			if (ContainsKey(instance))
			{
				base[instance] = state;
			}
			else
			{
				base.Add(instance, state);
			}
		}

		public T Get(LedGroupStateKey instance, T defaultValue)
		{
			T val = defaultValue;
			if (ContainsKey(instance))
			{
				val = base[instance];
			}
			return val;
		}
	}
}
