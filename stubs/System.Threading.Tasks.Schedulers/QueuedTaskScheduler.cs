// Stands in for the parallel extensions' QueuedTaskScheduler: a queue of tasks run in order by its own threads.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace System.Threading.Tasks.Schedulers
{
    public sealed class QueuedTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> tasks = new BlockingCollection<Task>();
        private readonly Thread[] threads;

        /// <summary>
        /// Runs at most one task per processor at a time.
        /// </summary>
        public QueuedTaskScheduler()
        {
            this.threads = Enumerable.Range(0, Environment.ProcessorCount)
                .Select(i => new Thread(this.Run) { IsBackground = true, Name = "QueuedTaskScheduler " + i })
                .ToArray();
            foreach (Thread thread in this.threads)
            {
                thread.Start();
            }
        }

        public override int MaximumConcurrencyLevel
        {
            get { return this.threads.Length; }
        }

        /// <summary>
        /// Tasks already queued still run; queuing after this throws.
        /// </summary>
        public void Dispose()
        {
            this.tasks.CompleteAdding();
        }

        protected override void QueueTask(Task task)
        {
            this.tasks.Add(task);
        }

        /// <summary>
        /// Only the scheduler's own threads run a task inline, so a task that waits on another
        /// of this scheduler's tasks does not hold a thread that the other one needs.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return this.threads.Contains(Thread.CurrentThread) && this.TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return this.tasks.ToArray();
        }

        private void Run()
        {
            foreach (Task task in this.tasks.GetConsumingEnumerable())
            {
                this.TryExecuteTask(task);
            }
        }
    }
}
