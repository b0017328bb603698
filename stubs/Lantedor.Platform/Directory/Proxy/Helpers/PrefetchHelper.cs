// Stand-in for the host's Lantedor.Directory.Proxy.Helpers.PrefetchHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Directory.Proxy.Helpers
{
    /// <summary>
    /// Loads the standard data of entities before they are read.
    /// </summary>
    public static class PrefetchHelper
    {
        public static Task PrefetchEntitiesStandardAsync(IDatastoreProxy proxy, IEnumerable<Guid> entityGuids, ValidFlags validFlags) => Task.CompletedTask;

        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entityGuids, ValidFlags validFlags)
        {
        }

        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entityGuids, EntityType entityType, ValidFlags validFlags)
        {
        }
    }
}
