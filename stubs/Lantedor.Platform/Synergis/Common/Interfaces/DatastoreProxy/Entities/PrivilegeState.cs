// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.PrivilegeState; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// Whether a privilege is granted to a user or user group.
    /// </summary>
    public class PrivilegeState
    {
        public bool IsGranted { get; set; }
    }
}
