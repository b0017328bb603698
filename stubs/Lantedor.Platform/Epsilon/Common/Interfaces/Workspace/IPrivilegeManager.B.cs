// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IPrivilegeManager; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public partial interface IPrivilegeManager
    {
        /// <summary>
        /// Whether the user has at least that access to the entity.
        /// </summary>
        bool HasPrivilege(Guid entityGuid, EntityAccessLevel accessLevel);
    }
}
