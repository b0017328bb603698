// Stand-in for the host's Lantedor.Mapping.Layers.ILayerSelection; the host is not shipped.
using System.Threading.Tasks;

namespace Lantedor.Mapping.Layers
{
    public partial interface ILayerSelection
    {
        Task InitializeLayersAsync();
    }
}
