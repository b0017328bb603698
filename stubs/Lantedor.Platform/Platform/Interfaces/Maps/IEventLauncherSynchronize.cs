// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IEventLauncherSynchronize; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map that follows the events the event launcher raises.
    /// </summary>
    public interface IEventLauncherSynchronize
    {
    }
}
