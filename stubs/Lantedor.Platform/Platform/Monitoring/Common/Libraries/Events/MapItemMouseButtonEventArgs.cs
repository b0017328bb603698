// Stand-in for the host's Lantedor.Platform.Monitoring.Common.Libraries.Events.MapItemMouseButtonEventArgs; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Monitoring.Common.Libraries.Events
{
    /// <summary>
    /// A mouse button action on a map item.
    /// </summary>
    public class MapItemMouseButtonEventArgs : System.Windows.Input.MouseButtonEventArgs
    {
        /// <summary>
        /// The press of the original arguments, raised again as the routed event.
        /// </summary>
        public MapItemMouseButtonEventArgs(MouseButtonEventArgs e, RoutedEvent routedEvent)
            : base(e.MouseDevice, e.Timestamp, e.ChangedButton)
        {
            RoutedEvent = routedEvent;
        }
    }
}
