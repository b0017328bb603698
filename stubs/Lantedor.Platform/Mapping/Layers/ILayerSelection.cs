// Stand-in for the host's Lantedor.Mapping.Layers.ILayerSelection; the host is not shipped.
using System.Threading.Tasks;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// A control that selects the displayed layers.
    /// </summary>
    public interface ILayerSelection
    {
        Task InitializeLayersAsync();
    }
}
