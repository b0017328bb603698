// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectView; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The view that shows a map object on a map.
    /// </summary>
    public interface IMapObjectView : Lantedor.Mapping.Interface.IMapObjectView
    {
        double ActualHeight { get; }

        double ActualWidth { get; }

        Visibility Visibility { get; set; }

        IMapObject MapObject { get; }

        void Initialize(IWorkspace workspace, IMapInstance mapInstance);

        void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate);

        bool IsUpdateRequired(EventUpdateData updateData);

        void Update(EventUpdateData updateData);

        IEnumerable<PrefetchQueryData> Prefetch();

        IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy);

        void HideNotification();

        void HideAllNotification();
    }
}
