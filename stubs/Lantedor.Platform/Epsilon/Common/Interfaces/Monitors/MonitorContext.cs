// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.MonitorContext; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    /// <summary>
    /// What a monitor shows, as its window binds it.
    /// </summary>
    public class MonitorContext
    {
        public bool IsHomePageVisible { get; set; }
    }
}
