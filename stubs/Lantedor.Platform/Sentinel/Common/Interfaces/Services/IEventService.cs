// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.IEventService; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// The event service of the workspace.
    /// </summary>
    public partial interface IEventService
    {
    }
}
