// Stand-in for the host's Lantedor.Mapping.Interface.Layers.ILayerInteractive; the host is not shipped.
using System.Threading.Tasks;
using System.Windows;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A map engine that shows information about the layers under a point.
    /// </summary>
    public interface ILayerInteractive
    {
        Task ShowLayerInformation(Point position);
    }
}
