// Stand-in for the host's Lantedor.Threading.Tasks.TaskEx; the host is not shipped.
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Lantedor.Threading.Tasks
{
    public static class TaskEx
    {
        /// <summary>
        /// Lets the task run on; a failure is observed so that it is not raised later.
        /// </summary>
        public static void FireAndForget(this Task task)
        {
            task?.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Continues on the dispatcher's thread.
        /// </summary>
        public static Task SwitchToThread(this Dispatcher dispatcher)
        {
            return dispatcher.CheckAccess() ? Task.CompletedTask : dispatcher.InvokeAsync(() => { }).Task;
        }
    }
}
