// Stand-in for the host's Lantedor.Mapping.Interface.IMapService; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The workspace service of the maps: views, layers, area selection and image extraction.
    /// </summary>
    public interface IMapService
    {
    }
}
