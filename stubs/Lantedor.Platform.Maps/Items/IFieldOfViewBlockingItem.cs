// Stand-in for the map module's own Lantedor.Platform.Maps.Items.IFieldOfViewBlockingItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// A map item (a wall) that blocks the fields of view of the cameras.
    /// </summary>
    public partial interface IFieldOfViewBlockingItem
    {
    }
}
