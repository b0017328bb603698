// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// A map object as the directory stores it.
    /// </summary>
    public interface IMapObject
    {
        Guid Guid { get; }

        Guid Type { get; }

        Guid? Map { get; }

        Guid? Link { get; set; }

        double Latitude { get; set; }

        double Longitude { get; set; }

        string Data { get; set; }

        bool IsClusterable { get; }
    }
}
