// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.MapUpdate; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public partial class MapUpdate
    {
        public Guid Id { get; set; }

        public MapObjectValidFlags Flags { get; set; }

        public bool IsLocalUpdate { get; set; }
    }
}
