/*
 * Keeps a cached running flag for one entity of the datastore proxy. The constructor reads the
 * flag once and subscribes to the entity manager's invalidation event. Each invalidation that
 * names the entity re-reads the flag and raises RunningStateChanged only when the value flipped.
 * Dispose unsubscribes; until then the proxy's event holds a reference to the watcher and keeps it
 * reacting.
 */
using System;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.UnitAssistant.Interface.Entity
{
    /// <summary>
    /// Reads the entity's running state from the proxy, and again each time the proxy says the
    /// entity changed; an entity the proxy does not know counts as not running.
    /// </summary>
    public sealed class EntityRunningStateWatcher : IEntityRunningStateWatcher, IDisposable
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly Guid m_entityId;

        public EntityRunningStateWatcher(IDatastoreProxy proxy, Guid entityId)
        {
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            m_proxy = proxy;
            m_entityId = entityId;
            // The flag is read before subscribing, so IsRunning already has a value when the first
            // invalidation compares against it.
            IsRunning = ReadIsRunning();
            m_proxy.EntityManager.EntitiesInvalidated += OnEntitiesInvalidated;
        }

        /// <inheritdoc />
        public bool IsRunning { get; private set; }

        /// <inheritdoc />
        public event EventHandler RunningStateChanged;

        public void Dispose()
        {
            m_proxy.EntityManager.EntitiesInvalidated -= OnEntitiesInvalidated;
        }

        private bool ReadIsRunning()
        {
            var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(m_entityId);
            // A missing entity and NotRunning both give false; any other running state counts as
            // running.
            return entity != null && entity.RunningState != RunningState.NotRunning;
        }

        private void OnEntitiesInvalidated(object sender, EntitiesInvalidatedEventArgs e)
        {
            if (!e.EntityGuids.Contains(m_entityId))
            {
                return;
            }

            var isRunning = ReadIsRunning();
            // Comparing first means that invalidations which leave the state unchanged raise no
            // event.
            if (isRunning != IsRunning)
            {
                IsRunning = isRunning;
                RunningStateChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }
    }
}
