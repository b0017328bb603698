// Stand-in for the host's Lantedor.Threading.Tasks.DispatcherExtensions; the host is not shipped.
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Lantedor.Threading.Tasks
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread, at once when already on it.
        /// </summary>
        public static void SafeInvoke(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        public static Task SafeInvokeAsync(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
                return Task.CompletedTask;
            }

            return dispatcher.InvokeAsync(action).Task;
        }
    }
}
