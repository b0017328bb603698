// Stand-in for the host's Lantedor.Sentinel.DSProxy.Helpers.PartitionHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class PartitionHelper
    {
        /// <summary>
        /// The child partitions of the entity that the privileged entity may see.
        /// </summary>
        public static List<Guid> GetChildPartitions(IDatastoreProxy proxy, IBOEntity entity, IBOPrivilegedEntity privilegedEntity) => (entity as IBOPartition)?.ChildPartitions ?? new List<Guid>();
    }
}
