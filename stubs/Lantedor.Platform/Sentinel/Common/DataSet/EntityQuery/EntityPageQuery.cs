// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityPageQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks the directory for one page of the entities that match.
    /// </summary>
    public class EntityPageQuery : IEntityQuery
    {
        public EntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        public List<Guid> EntityGuids { get; } = new List<Guid>();

        public List<Guid> ExcludedGuids { get; set; } = new List<Guid>();

        public List<Guid> Partition { get; set; } = new List<Guid>();

        public StateFilter State { get; } = new StateFilter();

        public string Name { get; set; }

        public StringSearchMode NameSearchMode { get; set; }

        public ValidFlags ValidFlag { get; set; }

        public bool CountOnly { get; set; }

        public int Page { get; set; }

        public int PageSize { get; set; }
    }
}
