// Stand-in for the host's Lantedor.Mapping.Layers.LayerVisibility; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The visibility of a layer.
    /// </summary>
    public enum LayerVisibility
    {
        Hidden,
        Visible
    }
}
