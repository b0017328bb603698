// Stand-in for the host's Lantedor.Platform.Windows.Data.Notifications.MonitorNotification; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Data.Notifications
{
    public class MonitorNotification
    {
        public Guid Id { get; set; }
    }
}
