// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IMapObjectViewGroup, which was not shipped with the part.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// A map view that groups other views.
    /// </summary>
    public interface IMapObjectViewGroup
    {
        IEnumerable<IMapObjectView> GetChildren();
    }
}
