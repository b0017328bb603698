// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectsReference; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public partial interface IMapObjectsReference
    {
        IList<IMapObject> GetStaticMapObjects();

        HashSet<Guid> GetMapObjectIds();
    }
}
