namespace Lantedor.UnitAssistant.Interface.Common
{
    using System;
    using System.Threading;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.UnitAssistant.Interface.Entity;

    /// <summary>
    /// Base class for "facade" classes to the UnitAssistant role.
    /// </summary>
    /// <seealso cref="IDisposable"/>
    public abstract class UnitAssistantFacade : IDisposable
    {
        private readonly IEntityRunningStateWatcher m_roleRunningStateWatcher;

        private bool m_isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAssistantFacade"/> class.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        protected UnitAssistantFacade(IDatastoreProxy proxy)
        {
            // Checked before Proxy.EntityManager is read for the watcher.
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            this.Proxy = proxy;

            this.RoleOfflineCts = new CancellationTokenSource();

            this.m_roleRunningStateWatcher = new EntityRunningStateWatcher(this.Proxy, this.Proxy.EntityManager.SystemConfiguration.UnitAssistantId);
            this.m_roleRunningStateWatcher.RunningStateChanged += this.OnRoleRunningStateChanged;
        }

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; }

        /// <summary>
        /// Token source, used to cancel events, in the event the role goes offline (or
        /// is re-connected).
        /// </summary>
        protected CancellationTokenSource RoleOfflineCts { get; private set; }

        /// <summary>
        /// Releases the resources used.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used, optionally including managed resources.
        /// </summary>
        /// <param name="isDisposing">If set to true, also dispose of the managed resources.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (this.m_isDisposed)
            {
                return;
            }

            // Set the flag first, so a repeated Dispose call returns early.
            this.m_isDisposed = true;

            if (isDisposing)
            {
                // Unsubscribe before cancelling so the handler cannot swap in a new source after
                // disposal.
                this.m_roleRunningStateWatcher.RunningStateChanged -= this.OnRoleRunningStateChanged;

                this.RoleOfflineCts.Cancel();
                this.RoleOfflineCts.Dispose();
            }
        }

        private void OnRoleRunningStateChanged(object sender, EventArgs e)
        {
            // Only the switch to offline replaces the source. Coming back online leaves the
            // current source as it is.
            if (!this.m_roleRunningStateWatcher.IsRunning)
            {
                // Swap in a fresh source before cancelling the old one, so cancellation callbacks
                // and later callers read RoleOfflineCts and get a live token. Only work holding
                // the old token is cancelled.
                var oldCts = this.RoleOfflineCts;
                this.RoleOfflineCts = new CancellationTokenSource();
                oldCts.Cancel();
                oldCts.Dispose();
            }
        }
    }
}
