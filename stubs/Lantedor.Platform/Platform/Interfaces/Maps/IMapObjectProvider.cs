// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectProvider; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The owner that provides map objects (a map host, a layer builder).
    /// </summary>
    public partial interface IMapObjectProvider
    {
    }
}
