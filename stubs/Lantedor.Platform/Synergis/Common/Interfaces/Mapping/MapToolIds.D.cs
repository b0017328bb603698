// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Mapping.MapToolIds; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Mapping
{
    public static partial class MapToolIds
    {
        public const string MapPolygonTool = "MapPolygonTool";
    }
}
