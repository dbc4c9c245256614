/*
 * Unbounded thread-safe pool. Get reuses a queued item or creates one with the generator, Put
 * returns an item, and ToListAndClear drains everything currently queued. Items come back as they
 * were put, with no reset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Utils
{
    public class ObjectPool<T>
    {
        private ConcurrentQueue<T> pool = new ConcurrentQueue<T>();
        private Func<T> generator;

        public ObjectPool(Func<T> valueGenerator)
        {
            this.generator = valueGenerator;
        }

        public List<T> ToListAndClear()
        {
            List<T> result = new List<T>();
            T item;
            // Stops at the first failed dequeue, so items Put concurrently after that point stay
            // in the pool.
            while (this.pool.TryDequeue(out item))
            {
                result.Add(item);
            }
            return result;
        }

        public void Put(T value)
        {
            this.pool.Enqueue(value);
        }

        public T Get()
        {
            T result;
            if (!this.pool.TryDequeue(out result))
            {
                return generator();
            }
            return result;
        }
    }
}
