// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.MapObjectValidFlags; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The parts of a map object that changed.
    /// </summary>
    [Flags]
    public enum MapObjectValidFlags
    {
        None = 0,
        Position = 1,
        Size = 2,
        Rotation = 4,
        Link = 8,
        File = 16,
        Data = 32,
        ModifiedPosition = 64,
        ModifiedLayout = 128,
        All = Position | Size | Rotation | Link | File | Data | ModifiedPosition | ModifiedLayout
    }
}
