// Stand-in for the host's Lantedor.Windows.Data.EntityBrowser.NetworkBrowserItem; the host is not shipped.
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Windows.Data.EntityBrowser
{
    /// <summary>
    /// The entity browser item of a network.
    /// </summary>
    public class NetworkBrowserItem : BrowserItem
    {
        public NetworkBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBONetwork boNetwork)
            : base(workspace, presenter, (IBOEntity)boNetwork)
        {
        }
    }
}
