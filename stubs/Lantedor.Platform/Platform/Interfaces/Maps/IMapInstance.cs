// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapInstance; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map shown in the workspace.
    /// </summary>
    public interface IMapInstance
    {
    }
}
