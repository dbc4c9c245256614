/*
 * Cached, already-completed tasks that let synchronous code return a Task, or a Task<bool> of
 * false or true, without creating a new one each time.
 */
using System.Threading.Tasks;

namespace CyvaVan.Common.Shared.Utils
{
    public static class CompletedTask
    {
		public static readonly Task Empty = Task.FromResult<object>(null);
        public static readonly Task<bool> False = Task.FromResult(false);
        public static readonly Task<bool> True = Task.FromResult(true);
    }
}
