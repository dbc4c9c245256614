/*
 * Pairs a Task with the CancellationTokenSource that can cancel it, so a holder can cancel and
 * await the same work.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CyvaVan.Common.Shared.Settings.Timings
{
    public class TimingSyncTaskContainer
    {
        public Task Task { get; set; }

        public CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// Leaves both properties null until they are assigned.
        /// </summary>
        public TimingSyncTaskContainer()
        {
        }

        public TimingSyncTaskContainer(Task task, CancellationTokenSource cancellationTokenSource)
        {
            Task = task;
            CancellationTokenSource = cancellationTokenSource;
        }
    }
}
