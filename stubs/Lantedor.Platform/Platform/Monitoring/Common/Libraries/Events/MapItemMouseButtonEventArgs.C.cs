// Stand-in for the host's Lantedor.Platform.Monitoring.Common.Libraries.Events.MapItemMouseButtonEventArgs; the host is not shipped.
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Monitoring.Common.Libraries.Events
{
    public partial class MapItemMouseButtonEventArgs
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
