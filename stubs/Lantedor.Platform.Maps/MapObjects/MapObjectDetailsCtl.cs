// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MapObjectDetailsCtl, which was not shipped with the part.
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Shows the details of a map object.
    /// </summary>
    public class MapObjectDetailsCtl : UserControl
    {
        public MapObjectDetailsCtl(MapObject mapObject, IDatastoreProxy proxy)
        {
        }
    }
}
