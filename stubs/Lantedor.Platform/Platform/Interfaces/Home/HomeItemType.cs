// Stand-in for the host's Lantedor.Platform.Interfaces.Home.HomeItemType; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Home
{
    public enum HomeItemType
    {
        Task,
        TaskGroup,
        DashboardTask,
        BackLink
    }
}
