// Stand-in for the host's Lantedor.Mapping.Interface.IMapEngine; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The engine that draws a map (geographic or image) and converts between coordinates and pixels.
    /// </summary>
    public interface IMapEngine
    {
    }
}
