// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks the directory for the given entities, with what to load of each.
    /// </summary>
    public partial class EntityGuidQuery : IEntityQuery
    {
        public Dictionary<Guid, EntityGuidQueryData> QueryData { get; } = new Dictionary<Guid, EntityGuidQueryData>();
    }
}
