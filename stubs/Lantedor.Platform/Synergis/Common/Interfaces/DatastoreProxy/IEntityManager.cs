// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager; the host is not shipped.
using System;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        IBOSystemConfiguration SystemConfiguration { get; }

        /// <summary>
        /// Returns null when the entity is unknown or not of that type.
        /// </summary>
        T GetEntity<T>(Guid entityGuid) where T : class;

        /// <summary>
        /// Runs the work on the entity manager's own work queue.
        /// </summary>
        Task<T> DoWorkItemAsync<T>(Func<T> work);

        /// <summary>
        /// Raised when entities changed and must be read again.
        /// </summary>
        event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;

        event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated;

        event EventHandler<EntityAddedEventArgs> EntityAdded;

        event EventHandler<EntityRemovedEventArgs> EntityRemoved;
    }
}
