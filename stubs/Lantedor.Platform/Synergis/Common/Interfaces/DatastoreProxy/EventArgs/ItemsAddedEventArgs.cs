// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ItemsAddedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class ItemsAddedEventArgs
    {
        public ItemsAddedEventArgs(IEnumerable<IEntityBrowserItem> items)
        {
        }
    }
}
