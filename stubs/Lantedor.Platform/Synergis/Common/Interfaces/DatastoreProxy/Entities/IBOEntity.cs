// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntity
    {
        RunningState RunningState { get; }

        Guid EntityGuid { get; }

        EntityType EntityType { get; }

        EntityType Type { get; }

        byte SubType { get; }

        string Name { get; }

        int LogicalID { get; }

        bool Running { get; }

        bool Deleted { get; }

        bool Shared { get; }

        bool Synchronised { get; }

        bool IsFederated { get; }

        bool HiddenFromUI { get; }

        Guid CustomIcon { get; }

        object DebugDisplay { get; }

        EntityMaintenance Maintenance { get; }

        List<Guid> Partitions { get; }

        List<Guid> Parents { get; }

        List<Guid> HierarchicalParents { get; }

        List<Guid> HierarchicalChildren { get; }

        bool HasState(States state);

        bool LoggedOnUserHasPrivilege(Privilege privilege);

        bool SupportsMembership { get; }
    }
}
