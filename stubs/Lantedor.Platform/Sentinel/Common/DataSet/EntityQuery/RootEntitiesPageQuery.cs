// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.RootEntitiesPageQuery; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// One page of the entities at the root of a partition.
    /// </summary>
    public abstract class RootEntitiesPageQuery : EntityPageQuery
    {
        public Guid SpecificPartition { get; set; }
    }
}
