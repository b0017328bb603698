// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Mapping.MapToolIds; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Mapping
{
    /// <summary>
    /// The ids of the tools of a map control.
    /// </summary>
    public static class MapToolIds
    {
        public const string MapPolygonTool = "MapPolygonTool";
    }
}
