// Stand-in for the map module's own Lantedor.Platform.Maps.ContextualActions.MapContextualActionContext, which was not shipped with the part.
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Platform.Maps.ContextualActions
{
    public partial class MapContextualActionContext : ContextualActionContext
    {
        public MapContextualActionContext(UIElement target, Guid mapId, Coordinate location, LatLngRectangle viewArea, IList<Guid> entities, bool editMode = false, Guid tabId = default)
        {
        }
    }
}
