// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapOverlaySupport; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map that takes overlays (visuals drawn over the map).
    /// </summary>
    public interface IMapOverlaySupport
    {
    }
}
