// Stand-in for the host's Lantedor.Mapping.Layers.ILayerDescriptor; the host is not shipped.
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Describes a layer that the map service offers, and creates it.
    /// </summary>
    public interface ILayerDescriptor
    {
        IMapLayer CreateLayer();
    }
}
