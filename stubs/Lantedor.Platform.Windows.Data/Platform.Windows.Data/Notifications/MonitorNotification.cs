// Stand-in for the host's Lantedor.Platform.Windows.Data.Notifications.MonitorNotification; the host is not shipped.
namespace Lantedor.Platform.Windows.Data.Notifications
{
    public partial class MonitorNotification
    {
    }
}
