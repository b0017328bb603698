// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.GeographicMapCanvas, which was not shipped with the part.
using System.Threading.Tasks;
using Lantedor.Mapping.Layers;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class GeographicMapCanvas : ILayerSelection
    {
        public Task InitializeLayersAsync()
        {
            return Task.CompletedTask;
        }
    }
}
