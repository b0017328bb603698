// Stand-in for the host's Lantedor.Platform.Interfaces.Home.HomeGroupPriorities; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Home
{
    /// <summary>
    /// The order of the home page's groups.
    /// </summary>
    public enum HomeGroupPriorities
    {
        PrivateTasks,
        PublicTasks
    }
}
