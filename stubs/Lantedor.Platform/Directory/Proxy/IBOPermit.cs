// Stand-in for the host's Lantedor.Directory.Proxy.IBOPermit; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Directory.Proxy
{
    /// <summary>
    /// A parking permit (permit category) entity.
    /// </summary>
    public interface IBOPermit : IBOEntity
    {
    }
}
