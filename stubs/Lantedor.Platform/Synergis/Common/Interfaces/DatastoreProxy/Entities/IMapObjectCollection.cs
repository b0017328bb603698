// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObjectCollection; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// The map objects of a map.
    /// </summary>
    public interface IMapObjectCollection : IList<IMapObject>
    {
    }
}
