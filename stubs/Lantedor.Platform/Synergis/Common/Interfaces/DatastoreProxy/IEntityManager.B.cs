// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager; the host is not shipped.
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IEntityManager
    {
        /// <summary>
        /// Runs the query, loading its entities into the cache; false when it could not run.
        /// </summary>
        bool EntityQuery(IEntityQuery query);
    }
}
