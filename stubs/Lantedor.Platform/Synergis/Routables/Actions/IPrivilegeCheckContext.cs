// Stand-in for the host's Lantedor.Synergis.Routables.Actions.IPrivilegeCheckContext; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public interface IPrivilegeCheckContext
    {
        void AddRequiredPrivilege(Guid entityGuid, Privilege privilege);
    }
}
