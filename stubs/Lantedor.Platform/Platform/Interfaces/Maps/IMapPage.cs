// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapPage; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A page of the workspace that shows a map.
    /// </summary>
    public partial interface IMapPage
    {
    }
}
