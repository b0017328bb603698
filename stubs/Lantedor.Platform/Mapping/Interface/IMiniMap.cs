// Stand-in for the host's Lantedor.Mapping.Interface.IMiniMap; the host is not shipped.
using System.Windows;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A zoomed-out copy of a map showing the area its owner shows.
    /// </summary>
    public interface IMiniMap
    {
        bool IsVisible { get; }

        Visibility Visibility { get; }

        bool IsMapSupported { get; }
    }
}
