// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapPage; the host is not shipped.
using System.Windows;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A page of the workspace that shows a map.
    /// </summary>
    public interface IMapPage
    {
        /// <summary>
        /// How far, in pixels, the map center is moved from the page center.
        /// </summary>
        Point CenterOffset { get; }
    }
}
