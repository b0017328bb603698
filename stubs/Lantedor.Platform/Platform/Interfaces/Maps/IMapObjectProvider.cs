// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectProvider; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The owner that provides map objects (a map host, a layer builder).
    /// </summary>
    public interface IMapObjectProvider
    {
        /// <summary>Tells the owner that a map object changed.</summary>
        void Invalidate(MapUpdate update);
    }
}
