// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IPrivilegeManager; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IPrivilegeManager
    {
        bool HasPrivilege(Privilege privilege);

        bool HasPrivilege(ActionType actionType);

        bool HasPrivilege(Guid entity, EntityAccessLevel accessLevel);
    }
}
