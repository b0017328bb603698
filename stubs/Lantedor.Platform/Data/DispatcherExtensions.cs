// Stand-in for the host's Lantedor.Data.DispatcherExtensions; the host is not shipped.
using System;
using System.Windows.Threading;

namespace Lantedor.Data
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread, at once when already on it.
        /// </summary>
        public static void SafeInvoke(this Dispatcher dispatcher, Action action)
        {
            Lantedor.Threading.Tasks.DispatcherExtensions.SafeInvoke(dispatcher, action);
        }
    }
}
