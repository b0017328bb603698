// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.MapUpdate; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A change of a map object.
    /// </summary>
    public class MapUpdate
    {
        public MapUpdate(Guid id, MapObjectValidFlags flags, bool isLocalUpdate)
        {
            Id = id;
            Flags = flags;
            IsLocalUpdate = isLocalUpdate;
        }

        public Guid Id { get; set; }

        public MapObjectValidFlags Flags { get; set; }

        public bool IsLocalUpdate { get; set; }
    }
}
