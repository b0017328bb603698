// Stand-in for the map module's own Lantedor.Platform.Maps.Logic.SmartClick.SmartClickHandler, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Logic.SmartClick
{
    /// <summary>
    /// Finds the cameras whose field of view covers a smart click.
    /// </summary>
    public static partial class SmartClickHandler
    {
    }
}
