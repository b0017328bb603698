// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOEntityWithPrivileges
    {
        void SetPrivilege(Privilege privilege, PrivilegeStates state, bool applyToChildren, bool isInherited);
    }
}
