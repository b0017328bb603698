// Stand-in for the host's Lantedor.Synergis.Windows.Controls.DispatcherExtensions; the host is not shipped.
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Lantedor.Synergis.Windows.Controls
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread, at once when already on it.
        /// </summary>
        public static Task SafeInvokeAsync(this Dispatcher dispatcher, Action action)
        {
            return Lantedor.Threading.Tasks.DispatcherExtensions.SafeInvokeAsync(dispatcher, action);
        }
    }
}
