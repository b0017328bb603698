// Stand-in for the host's Lantedor.Synergis.Common.IBONetwork; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common
{
    public interface IBONetwork : IBOEntity
    {
    }
}
