// Stand-in for the host's Lantedor.Directory.Proxy.Helpers.PrefetchHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static partial class PrefetchHelper
    {
        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entityGuids, ValidFlags validFlags)
        {
        }

        public static void PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entityGuids, EntityType entityType, ValidFlags validFlags)
        {
        }
    }
}
