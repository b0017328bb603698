// Stand-in for the host's Lantedor.Mapping.MappingType; the host is not shipped.
namespace Lantedor.Mapping
{
    /// <summary>
    /// The kinds of custom map servers.
    /// </summary>
    public enum MappingType
    {
        Esri,
        Wms
    }
}
