// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.ITileProperty; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileProperty : IDisposable
    {
    }
}
