// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPartition : IBOEntity
    {
        List<Guid> ChildPartitions { get; }

        void AddUserAccess(Guid user);

        void RemoveUserAccess(Guid user);

        void AddWorkstationAccess(Guid workstation);

        void RemoveWorkstationAccess(Guid workstation);

        bool IsAccessibleFrom(Guid user);

        PartitionAccessInfo GetPartitionInfoForUser(Guid user);

        PartitionAccessInfo GetPartitionInfoForWorkstation(Guid workstation);
    }
}
