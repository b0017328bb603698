// Stand-in for the host's Lantedor.Mapping.Interface.Layers.IMapLayer; the host is not shipped.
namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer of a map.
    /// </summary>
    public interface IMapLayer
    {
    }
}
