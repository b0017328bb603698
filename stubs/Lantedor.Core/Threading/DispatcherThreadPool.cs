// Stand-in for the base library's Lantedor.Threading.DispatcherThreadPool; the maker's base libraries are not shipped.
using System.Threading.Tasks;

namespace Lantedor.Threading
{
    /// <summary>
    /// A pool of worker tasks queued by owner and priority. This stand-in starts each task at once.
    /// </summary>
    public class DispatcherThreadPool
    {
        public enum Priority
        {
            Low,
            Normal,
            High
        }

        public static DispatcherThreadPool Default { get; } = new DispatcherThreadPool();

        public void Enqueue(Task task, object owner, Priority priority)
        {
            task.Start();
        }

        /// <summary>
        /// Drops the owner's tasks that have not started.
        /// </summary>
        public void ClearPendingTasks(object owner)
        {
        }
    }
}
