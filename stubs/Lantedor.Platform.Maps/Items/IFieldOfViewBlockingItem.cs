// Stand-in for the map module's own Lantedor.Platform.Maps.Items.IFieldOfViewBlockingItem, which was not shipped with the part.
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// A map item (a wall) that blocks the fields of view of the cameras.
    /// </summary>
    public interface IFieldOfViewBlockingItem
    {
        /// <summary>The wall's points (X longitude, Y latitude).</summary>
        List<Point> Points { get; }

        bool CanRotate { get; }

        /// <summary>The rotation in degrees.</summary>
        double Rotation { get; }
    }
}
