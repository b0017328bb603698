// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserLoggedOnUsersView; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The entity browser view of the users logged on with the given applications.
    /// </summary>
    public class EntityBrowserLoggedOnUsersView : EntityBrowserVirtualView
    {
        public List<ApplicationType> ApplicationTypes { get; } = new List<ApplicationType>();
    }
}
