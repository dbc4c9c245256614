// Stands in for the parallel extensions' ThreadTaskScheduler: every task runs on a thread of its own.
using System.Collections.Generic;
using System.Linq;

namespace System.Threading.Tasks.Schedulers
{
    public sealed class ThreadTaskScheduler : TaskScheduler, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// Threads already started finish their tasks; queuing after this throws.
        /// </summary>
        public void Dispose()
        {
            this.disposed = true;
        }

        protected override void QueueTask(Task task)
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(nameof(ThreadTaskScheduler));
            }

            new Thread(() => this.TryExecuteTask(task)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Never inline: a waiting thread waits for the task's own thread.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return Enumerable.Empty<Task>();
        }
    }
}
