// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityChildPresenceQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks which of the parent entities have children of the given types.
    /// </summary>
    public class EntityChildPresenceQuery : IEntityQuery
    {
        public EntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        public List<Guid> ParentEntities { get; } = new List<Guid>();

        public bool ExcludeHiddenFromUIEntities { get; set; }

        public bool ExcludeOfflineEntities { get; set; }
    }
}
