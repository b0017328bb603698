// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.AccessPointGroupPageQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// A query of access point groups by page.
    /// </summary>
    public class AccessPointGroupPageQuery : IEntityQuery
    {
        public AccessPointGroupPageQuery(IEnumerable<EntityType> entityTypes)
        {
            EntityTypes = new List<EntityType>(entityTypes);
        }

        public List<EntityType> EntityTypes { get; }

        /// <summary>The entities the groups must be linked to.</summary>
        public List<Guid> Links { get; set; }
    }
}
