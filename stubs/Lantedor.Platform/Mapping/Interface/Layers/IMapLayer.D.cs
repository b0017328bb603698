// Stand-in for the host's Lantedor.Mapping.Interface.Layers.IMapLayer; the host is not shipped.
using Lantedor.Mapping.Layers;

namespace Lantedor.Mapping.Interface.Layers
{
    public partial interface IMapLayer
    {
        string DisplayName { get; }

        bool IsDisplayable { get; }

        bool IsPrintable { get; }

        string Title { get; }

        System.Windows.Visibility VisibilityMode { get; }
    }
}
