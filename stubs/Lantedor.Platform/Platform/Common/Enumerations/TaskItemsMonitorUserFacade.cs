// Stand-in for the host's Lantedor.Platform.Common.Enumerations.TaskItemsMonitorUserFacade; the host is not shipped.
namespace Lantedor.Platform.Common.Enumerations
{
    /// <summary>
    /// The user's view of the task items monitor.
    /// </summary>
    public class TaskItemsMonitorUserFacade
    {
    }
}
