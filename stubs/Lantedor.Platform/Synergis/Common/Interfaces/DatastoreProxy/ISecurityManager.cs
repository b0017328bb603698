// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ISecurityManager; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// What the logged-on user may see and do.
    /// </summary>
    public partial interface ISecurityManager
    {
        bool IsEntityTypeDisplayed(EntityType entityType);
    }
}
