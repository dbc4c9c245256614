/*
 * Wraps a List<T> behind one lock so each read or write happens as a whole step across threads.
 * ReadableSettings refills it with Init and queries it with FirstOrDefault and AsList. Init and
 * AsList both copy, so the inner list is never handed out or taken in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Common.Shared.Settings.CachedSettings
{
    public class SettingsList<T>
    {
        private readonly object locker = new object();
        private List<T> list = new List<T>();

        public int Count { get { lock (locker) return list.Count; } }

        public void Init(IEnumerable<T> initCollection)
        {
            lock (locker) list = new List<T>(initCollection);
        }

        public T FirstOrDefault(Func<T, bool> predicate)
        {
            // The predicate runs while the lock is held, so a slow predicate blocks every other
            // caller.
            lock (locker) return list.FirstOrDefault(predicate);
        }

        public List<T> AsList()
        {
            lock (locker) return new List<T>(list);
        }

        public void RemoveAll(Predicate<T> predicate)
        {
            lock (locker) list.RemoveAll(predicate);
        }

        public void AddOrUpdate(T item, Predicate<T> comparer)
        {
            lock (locker)
            {
                // Replaces only the first item that matches comparer, or appends when none does;
                // later duplicates are left as they are.
                var index = list.FindIndex(comparer);

                if (index < 0)
                {
                    list.Add(item);
                }
                else
                {
                    list[index] = item;
                }
            }
        }
    }
}
