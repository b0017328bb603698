// Stand-in for the map module's own Lantedor.Platform.Maps.Logic.SmartClick.SmartClickPosition, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Logic.SmartClick
{
    /// <summary>
    /// A smart click: where it was made on the map.
    /// </summary>
    public partial class SmartClickPosition
    {
    }
}
