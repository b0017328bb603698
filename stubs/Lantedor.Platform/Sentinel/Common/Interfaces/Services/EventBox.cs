// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.EventBox; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// An event as the monitoring pop-ups show it.
    /// </summary>
    public partial class EventBox
    {
    }
}
