// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.PrivilegeAccess; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// A set of privileges that together give access to something.
    /// </summary>
    public class PrivilegeAccess
    {
        public IList<Privilege> RequiredPrivileges { get; } = new List<Privilege>();
    }
}
