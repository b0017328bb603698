// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectsReference; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// Gives the map objects a map holds.
    /// </summary>
    public interface IMapObjectsReference
    {
        IList<IMapObject> GetStaticMapObjects();

        HashSet<Guid> GetMapObjectIds();
    }
}
