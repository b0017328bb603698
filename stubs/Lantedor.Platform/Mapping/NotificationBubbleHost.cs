// Stand-in for the host's Lantedor.Mapping.NotificationBubbleHost; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Mapping
{
    /// <summary>
    /// Hosts the notification bubble of a map view (an event, its fields, or any content).
    /// </summary>
    public class NotificationBubbleHost
    {
        public IMapObjectView View { get; private set; }

        public bool IsMouseOver { get; set; }

        public bool Attach(IMapObjectView view, Guid id, IMapHost host)
        {
            View = view;
            return true;
        }

        public bool Attach(IMapObjectView view, FieldsCollection fields, IMapHost host)
        {
            View = view;
            return true;
        }

        public void Attach(IMapObjectView view, IMapHost host, FrameworkElement content, Coordinate? location, bool autoHide, bool canClose)
        {
            View = view;
        }

        public void Detach()
        {
            View = null;
        }
    }
}
