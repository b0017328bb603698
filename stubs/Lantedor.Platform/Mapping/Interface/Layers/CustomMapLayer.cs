// Stand-in for the host's Lantedor.Mapping.Interface.Layers.CustomMapLayer; the host is not shipped.
namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer of a custom (WMS, Esri) map server.
    /// </summary>
    public partial class CustomMapLayer : ICustomMapLayer
    {
    }
}
