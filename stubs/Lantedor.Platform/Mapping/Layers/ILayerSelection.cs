// Stand-in for the host's Lantedor.Mapping.Layers.ILayerSelection; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// A control that selects the displayed layers.
    /// </summary>
    public partial interface ILayerSelection
    {
    }
}
