// Stand-in for the host's Lantedor.Platform.Tiles.Layers.IFieldOfViewLayer; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Tiles.Layers
{
    /// <summary>
    /// The layer of the fields of view.
    /// </summary>
    public interface IFieldOfViewLayer
    {
        /// <summary>
        /// Draws the fields of view again; only those the views block when a filter is given.
        /// </summary>
        void InvalidateFieldOfViews(IEnumerable<IMapObjectView> shapesFilter);
    }
}
