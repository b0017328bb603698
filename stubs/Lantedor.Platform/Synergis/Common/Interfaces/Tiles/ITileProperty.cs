// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.ITileProperty; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public partial interface ITileProperty
    {
    }
}
