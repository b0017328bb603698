// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.PartitionMembersPageQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config.Define;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// One page of the members of a partition.
    /// </summary>
    public class PartitionMembersPageQuery : EntityPageQuery
    {
        public new Guid Partition { get; set; }

        public List<ExternalSystemType> EntityExternalSystemTypes { get; set; }
    }
}
