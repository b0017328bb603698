// Stand-in for the map module's own Lantedor.Platform.Maps.Items.IPolygonItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// A map item drawn as a polygon.
    /// </summary>
    public interface IPolygonItem
    {
    }
}
