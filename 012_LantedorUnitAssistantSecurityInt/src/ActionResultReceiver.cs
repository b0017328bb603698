/*
 * Waits for the result of one routable action request. The constructor subscribes
 * OnRoutableReceived to the proxy's RoutableReceived event. WaitForResultAsync then returns
 * m_result once the semaphore is released. Create the receiver before the action is sent, and
 * dispose it afterwards to detach the handler and dispose the semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Diagnostics;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    internal sealed partial class ActionResultReceiver<TResultAction, TResult> : IDisposable
        where TResultAction : UnitRoutableActionResultBase<TResult>
    {
        private readonly IDatastoreProxy m_proxy;
        /// <summary>
        /// Starts with a count of zero, so WaitForResultAsync stays suspended until something
        /// releases it or the token cancels the wait.
        /// </summary>
        private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(0);
        private readonly Guid m_requestId;
        private TResult m_result;

        public ActionResultReceiver(IDatastoreProxy proxy, Guid requestId)
        {
            m_proxy = proxy;
            m_requestId = requestId;
            proxy.RoutableReceived += OnRoutableReceived;
        }

        public void Dispose()
        {
            m_proxy.RoutableReceived -= OnRoutableReceived;
            m_semaphore.Dispose();
        }

        public async Task<TResult> WaitForResultAsync(CancellationToken ct)
        {
            await m_semaphore.WaitAsync(ct);
            return m_result;
        }
    }
}
