// Stand-in for the host's Lantedor.Mapping.Layers.IMapObjectBuilderService; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Builds the map objects of the layers.
    /// </summary>
    public partial interface IMapObjectBuilderService
    {
    }
}
