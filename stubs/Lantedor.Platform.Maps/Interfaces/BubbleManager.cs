// Stand-in for the map module's own Lantedor.Platform.Maps.Interfaces.BubbleManager, which was not shipped with the part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// Keeps the tile and notification bubbles of the map views, and the moved bubbles of the maps left behind.
    /// </summary>
    public class BubbleManager : IDisposable
    {
        private readonly Dictionary<IMapObjectView, NotificationBubbleHost> m_notificationBubbles = new Dictionary<IMapObjectView, NotificationBubbleHost>();

        private IWorkspace m_workspace;

        public event EventHandler<IMapObjectView> TileClosed;

        public event EventHandler<ITileState> TileGotFocus;

        public List<MapBubbleKeeper> BubbleKeeper { get; } = new List<MapBubbleKeeper>();

        public Dictionary<IMapObjectView, TileBubbleHost> TileBubbles { get; } = new Dictionary<IMapObjectView, TileBubbleHost>();

        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public TileBubbleHost AssignTileBubble(IMapObjectView view, Viewbox container)
        {
            if (!TileBubbles.TryGetValue(view, out var host))
            {
                host = new TileBubbleHost();
                TileBubbles[view] = host;
            }

            return host;
        }

        public NotificationBubbleHost AssignNotificationBubble(IMapObjectView view, Viewbox container)
        {
            if (!m_notificationBubbles.TryGetValue(view, out var host))
            {
                host = new NotificationBubbleHost();
                m_notificationBubbles[view] = host;
            }

            return host;
        }

        public bool HasTile(IMapObjectView view)
        {
            return TileBubbles.ContainsKey(view);
        }

        public bool HasMovedTile(IMapObjectView view)
        {
            return TileBubbles.TryGetValue(view, out var host) && host.Bubble.IsMoved;
        }

        public bool HasAlarmTile(IMapObjectView view, Guid alarmGuid, int alarmInstanceId)
        {
            return false;
        }

        public bool HasNotification(IMapObjectView view)
        {
            return m_notificationBubbles.ContainsKey(view);
        }

        public bool HasAlarmNotification(IMapObjectView view)
        {
            return false;
        }

        public bool HasTopMostNotification(IMapObjectView view)
        {
            return false;
        }

        public bool IsMouseOverNotificationBubble(IMapObjectView view)
        {
            return m_notificationBubbles.TryGetValue(view, out var host) && host.IsMouseOver;
        }

        public void DetachTile(IMapObjectView view, Guid mapId, bool shouldKeepBubblesOpen)
        {
            if (TileBubbles.Remove(view))
            {
                TileClosed?.Invoke(this, view);
            }
        }

        public bool DetachNotification(IMapObjectView view)
        {
            if (m_notificationBubbles.TryGetValue(view, out var host))
            {
                host.Detach();
                return m_notificationBubbles.Remove(view);
            }

            return false;
        }

        public bool DetachNotification(IEnumerable<IMapObjectView> views)
        {
            return views.ToList().Select(DetachNotification).Aggregate(false, (any, detached) => any | detached);
        }

        public void Detach(IEnumerable<IMapObjectView> views)
        {
            foreach (var view in views.ToList())
            {
                DetachTile(view, Guid.Empty, false);
                DetachNotification(view);
            }
        }

        public void DetachAll(Guid mapId)
        {
            Detach(TileBubbles.Keys.Concat(m_notificationBubbles.Keys).Distinct());
        }

        public void HideEntityMapItemEllipse(TileBoxControl tileBox)
        {
        }

        public void RefreshBubbles()
        {
        }

        public void UpdateBubbleBounds()
        {
        }

        public void Dispose()
        {
            DetachAll(Guid.Empty);
        }
    }
}
