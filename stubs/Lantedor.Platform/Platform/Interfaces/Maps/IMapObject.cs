// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObject; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// An object placed on a map (an entity, a shape, a text...), which the map shows through a view.
    /// </summary>
    public interface IMapObject
    {
        Guid Guid { get; }

        Guid Type { get; }

        Guid LayerId { get; }

        double Latitude { get; set; }

        double Longitude { get; set; }
    }
}
