// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapHost; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The map control of the workspace: loads maps and shows their objects.
    /// </summary>
    public interface IMapHost : IMapInstance
    {
    }
}
