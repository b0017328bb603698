// Stand-in for the map module's own Lantedor.Platform.Maps.Logic.SmartClick.SmartClickHandler, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Logic.SmartClick
{
    /// <summary>
    /// Finds the cameras whose field of view covers a smart click.
    /// </summary>
    public static class SmartClickHandler
    {
        /// <summary>
        /// The focal cones that cover the location, each with the PTZ values that aim its camera there.
        /// </summary>
        public static IList<Tuple<IMapObject, object>> OnSmartClick(IDatastoreProxy proxy, IList<IMapObject> mapObjects, Coordinate location)
        {
            return new List<Tuple<IMapObject, object>>();
        }

        /// <summary>
        /// Aims the cameras whose field of view covers the click; the entities that were aimed.
        /// </summary>
        public static IEnumerable<Guid> OnSmartClick(IWorkspace workspace, IList<IMapObjectView> views, SmartClickPosition position, IBOMap map, IMapEngine mapEngine, IMapHost mapHost)
        {
            return new List<Guid>();
        }
    }
}
