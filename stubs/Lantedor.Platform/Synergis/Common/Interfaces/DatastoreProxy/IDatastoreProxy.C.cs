// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.FileChache;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IDatastoreProxy
    {
        IFileCacheManager FileCacheManager { get; }
    }
}
