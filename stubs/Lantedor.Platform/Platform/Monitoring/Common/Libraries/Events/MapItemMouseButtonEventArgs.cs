// Stand-in for the host's Lantedor.Platform.Monitoring.Common.Libraries.Events.MapItemMouseButtonEventArgs; the host is not shipped.
using System;

namespace Lantedor.Platform.Monitoring.Common.Libraries.Events
{
    /// <summary>
    /// A mouse button action on a map item.
    /// </summary>
    public partial class MapItemMouseButtonEventArgs : System.Windows.Input.MouseButtonEventArgs
    {
    }
}
