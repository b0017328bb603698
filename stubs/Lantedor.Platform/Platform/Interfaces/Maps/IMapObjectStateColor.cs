// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectStateColor; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The color a map object takes in one state.
    /// </summary>
    public interface IMapObjectStateColor
    {
        /// <summary>The state, as the number of its enumeration value.</summary>
        int State { get; }

        Color Color { get; }

        bool Visible { get; }
    }
}
