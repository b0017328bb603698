// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntityWithPrivileges : IBOEntity
    {
        bool LoggedOnUserHasAccess(EntityAccessLevel accessLevel);

        PrivilegeState HasPrivilege(Privilege privilege);

        void SetPrivilege(Privilege privilege, PrivilegeStates state, bool applyToChildren, bool isInherited);
    }
}
