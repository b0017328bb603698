// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOPartition
    {
        PartitionAccessInfo GetPartitionInfoForWorkstation(Guid workstation);
    }
}
