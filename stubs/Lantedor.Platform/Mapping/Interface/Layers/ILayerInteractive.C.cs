// Stand-in for the host's Lantedor.Mapping.Interface.Layers.ILayerInteractive; the host is not shipped.
using System.Threading.Tasks;
using System.Windows;

namespace Lantedor.Mapping.Interface.Layers
{
    public partial interface ILayerInteractive
    {
        Task ShowLayerInformation(Point position);
    }
}
