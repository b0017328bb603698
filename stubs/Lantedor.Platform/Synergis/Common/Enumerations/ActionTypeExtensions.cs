// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ActionTypeExtensions; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ActionTypeExtensions
    {
        /// <summary>
        /// The privileges a user needs to use the action; this stand-in knows of none.
        /// </summary>
        public static IEnumerable<PrivilegeAccess> GetRequiredPrivileges(this ActionType actionType)
        {
            return new PrivilegeAccess[0];
        }
    }
}
