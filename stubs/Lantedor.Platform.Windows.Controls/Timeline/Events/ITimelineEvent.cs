// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.ITimelineEvent; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    public partial interface ITimelineEvent
    {
    }
}
