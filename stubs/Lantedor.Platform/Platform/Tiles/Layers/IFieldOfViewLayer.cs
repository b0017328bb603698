// Stand-in for the host's Lantedor.Platform.Tiles.Layers.IFieldOfViewLayer; the host is not shipped.
namespace Lantedor.Platform.Tiles.Layers
{
    /// <summary>
    /// The layer of the fields of view.
    /// </summary>
    public partial interface IFieldOfViewLayer
    {
    }
}
