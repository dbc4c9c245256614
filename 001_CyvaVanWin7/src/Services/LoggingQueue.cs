using System.Collections.Generic;

namespace CyvaVan.Win7.Services
{
    /// <summary>
    /// The sensor log lines waiting to be written, oldest first.
    /// </summary>
    public class LoggingQueue
    {
        private readonly Queue<LoggingItem> items = new Queue<LoggingItem>();

        public int Count
        {
            get { lock (this.items) { return this.items.Count; } }
        }

        public void Enqueue(LoggingItem item)
        {
            lock (this.items)
            {
                this.items.Enqueue(item);
            }
        }

        /// <summary>
        /// The oldest line, or null when the queue is empty.
        /// </summary>
        public LoggingItem Dequeue()
        {
            lock (this.items)
            {
                return this.items.Count > 0 ? this.items.Dequeue() : null;
            }
        }

        public void Clear()
        {
            lock (this.items)
            {
                this.items.Clear();
            }
        }
    }

    /// <summary>
    /// One log line with the header of the columns it was taken for.
    /// </summary>
    public class LoggingItem
    {
        public LoggingItem(string header, string value)
        {
            this.Header = header;
            this.Value = value;
        }

        public string Header { get; private set; }

        public string Value { get; private set; }
    }
}
