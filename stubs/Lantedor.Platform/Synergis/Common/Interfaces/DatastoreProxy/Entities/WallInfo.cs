// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.WallInfo; the host is not shipped.
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// The walls drawn on a map (each a list of points), which block the fields of view.
    /// </summary>
    public class WallInfo
    {
        public List<List<Point>> Walls { get; set; }
    }
}
