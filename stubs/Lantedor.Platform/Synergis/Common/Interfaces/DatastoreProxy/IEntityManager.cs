// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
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

        IBOUser CurrentUser { get; }

        T GetEntity<T>(Guid entityGuid, bool query) where T : class;

        T GetEntity<T>(Guid entityGuid, Lantedor.Synergis.Common.Enumerations.EntityType type, Lantedor.Synergis.Common.Enumerations.ValidFlags validFlags) where T : class;

        bool EntityExist(Guid entityGuid, bool query);

        /// <summary>
        /// Runs the query; null when it could not run.
        /// </summary>
        Task<WFEntityQueryResult> EntityQueryAsync(IEntityQuery query);

        WFEntityQueryResult ExecuteEntityQuery(IEntityQuery query);

        bool EntityQuery(IEntityQuery query, ref List<Guid> result, ref SystemError error, ref int extraDataRowCount);

        /// <summary>
        /// Sends the pending entity changes to the directory.
        /// </summary>
        void SafeUpdateDS();

        /// <summary>
        /// Runs the query, loading its entities into the cache; false when it could not run.
        /// </summary>
        bool EntityQuery(IEntityQuery query);

        /// <summary>
        /// The entity of that logical id; null when unknown or not of that type.
        /// </summary>
        T GetEntity<T>(int logicalId, EntityType type, bool forceServerQuery) where T : class;
    }
}
