// Stand-in for the host's Lantedor.Threading.Tasks.TaskEx; the host is not shipped.
using System;
using System.Runtime.CompilerServices;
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

        /// <summary>Awaits without coming back to the caller's context.</summary>
        public static ConfiguredTaskAwaitable<T> NoCapture<T>(this Task<T> task) => task.ConfigureAwait(false);

        public static ConfiguredTaskAwaitable NoCapture(this Task task) => task.ConfigureAwait(false);

        /// <summary>
        /// Continues on the dispatcher's thread.
        /// </summary>
        public static Task SwitchToThread(this Dispatcher dispatcher)
        {
            return dispatcher.CheckAccess() ? Task.CompletedTask : dispatcher.InvokeAsync(() => { }).Task;
        }
    }
}
