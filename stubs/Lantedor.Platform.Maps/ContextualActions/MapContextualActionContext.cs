// Stand-in for the map module's own Lantedor.Platform.Maps.ContextualActions.MapContextualActionContext, which was not shipped with the part.
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Platform.Maps.ContextualActions
{
    /// <summary>
    /// Where on a map a contextual action was asked for, and for what.
    /// </summary>
    public class MapContextualActionContext : ContextualActionContext
    {
        public MapContextualActionContext(UIElement source, Guid mapId, Coordinate location, LatLngRectangle viewArea, IList<Guid> entities, bool isEditMode = false, Guid tabId = default)
        {
            Source = source;
            MapId = mapId;
            Location = location;
            ViewArea = viewArea;
            Entities = entities;
            IsEditMode = isEditMode;
            TabId = tabId;
        }

        public UIElement Source { get; }

        public Guid MapId { get; }

        public Coordinate Location { get; }

        public LatLngRectangle ViewArea { get; }

        public IList<Guid> Entities { get; }

        public bool IsEditMode { get; }

        /// <summary>The mapping identifier of the map's tab.</summary>
        public Guid TabId { get; }
    }
}
