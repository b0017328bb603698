// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.MapObjectBuilderContext, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The map for which a builder creates map objects.
    /// </summary>
    public class MapObjectBuilderContext
    {
    }
}
