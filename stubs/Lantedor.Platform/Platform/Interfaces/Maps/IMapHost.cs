// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapHost; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mapping.Interface;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The map control of the workspace: loads maps and shows their objects, tiles and notifications.
    /// </summary>
    public interface IMapHost : IMapInstance
    {
        bool IsMonitoring { get; set; }

        IMapMonitoring Monitoring { get; }

        bool RequestedNavigationFromMapItem { get; set; }

        LatLngRectangle ViewArea { get; set; }

        Task Add(IList<IMapObject> mapObjects);

        void Remove(IList<IMapObject> mapObjects);

        IBOMap GetMap();

        IList<IMapObjectView> GetViews();

        void DisplayEntity(Guid entityId);

        void DisplayNotification(IMapObjectView view, Guid id, bool force = false);

        void DisplayTile(Lantedor.Mapping.Interface.IMapObjectView item, ITileContentGroup content, bool force = false);

        bool HasAlarmNotification(IMapObjectView view);

        bool HasNotification(IMapObjectView view);

        bool HasTile(IMapObjectView view);

        void HideNotification(IMapObjectView view);

        void HideTile(IMapObjectView view, bool shouldKeepBubblesOpen = false);

        void SelectItem(Lantedor.Mapping.Interface.IMapObjectView item, bool zoomOnItem = true);

        void UpdateEntityMonitorFilter();

        void ZoomIn();

        void ZoomOut();
    }
}
