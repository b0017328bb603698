// Stand-in for the map module's own Lantedor.Platform.Maps.ContextualActions.MapContextualActionContext, which was not shipped with the part.
namespace Lantedor.Platform.Maps.ContextualActions
{
    /// <summary>
    /// Where on a map a contextual action was asked for, and for what.
    /// </summary>
    public partial class MapContextualActionContext
    {
    }
}
