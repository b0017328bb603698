// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapContext; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The map a view is created for.
    /// </summary>
    public interface IMapContext
    {
        Guid MapId { get; }
    }
}
