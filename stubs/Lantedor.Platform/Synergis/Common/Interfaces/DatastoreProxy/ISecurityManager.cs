// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ISecurityManager; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// What the logged-on user may see and do.
    /// </summary>
    public interface ISecurityManager
    {
        bool IsEntityTypeDisplayed(EntityType entityType);

        bool IsActionDisplayed(ActionType actionType);

        bool AreAccessLevelsOnLoggedOnUserSufficient(ActionType actionType);

        bool AreAccessLevelsOnLoggedOnUserSufficient(RoutableAction action);

        bool AreAccessLevelsOnLoggedOnUserSufficient(Guid recipient, ActionType actionType);
    }
}
