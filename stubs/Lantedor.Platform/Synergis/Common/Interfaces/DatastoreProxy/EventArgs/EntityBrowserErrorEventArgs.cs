// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityBrowserErrorEventArgs; the host is not shipped.
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityBrowserErrorEventArgs
    {
        public EntityBrowserErrorEventArgs(EntityBrowserError error)
        {
        }
    }
}
