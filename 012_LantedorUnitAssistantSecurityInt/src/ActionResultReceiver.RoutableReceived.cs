using System.Threading;

using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    internal sealed partial class ActionResultReceiver<TResultAction, TResult>
    {
        /// <summary>
        /// Set by the first matching result, so later copies of it do not release the semaphore
        /// again.
        /// </summary>
        private int m_isResultReceived;

        private void OnRoutableReceived(object sender, RoutableReceivedEventArgs e)
        {
            // Results of other requests, and other routables, are left to their own receivers.
            if (e.Routable is TResultAction resultAction
                && resultAction.RequestId == m_requestId
                && Interlocked.Exchange(ref m_isResultReceived, 1) == 0)
            {
                m_result = resultAction.Result;
                m_semaphore.Release();
            }
        }
    }
}
