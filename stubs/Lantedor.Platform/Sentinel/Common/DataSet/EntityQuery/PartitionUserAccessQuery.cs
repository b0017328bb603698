// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.PartitionUserAccessQuery; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Asks for the partitions a user has access to.
    /// </summary>
    public class PartitionUserAccessQuery : IEntityQuery
    {
        public PartitionUserAccessQueryType AccessType { get; set; }

        public Guid User { get; set; }
    }
}
