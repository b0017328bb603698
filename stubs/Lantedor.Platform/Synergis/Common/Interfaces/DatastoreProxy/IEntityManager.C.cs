// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager; the host is not shipped.
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IEntityManager
    {

        /// <summary>
        /// The entity of that logical id; null when unknown or not of that type.
        /// </summary>
        T GetEntity<T>(int logicalId, EntityType type, bool forceServerQuery) where T : class;
    }
}
