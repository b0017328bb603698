// Stand-in for the base library's dispatcher extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;
using System.Windows.Threading;

namespace Lantedor
{
    public static class DispatcherInvokeExtensions
    {
        /// <summary>
        /// Queues the action on the dispatcher unless it is shutting down.
        /// </summary>
        public static void SafeBeginInvoke(this Dispatcher dispatcher, Action action)
        {
            if (!dispatcher.HasShutdownStarted)
            {
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
