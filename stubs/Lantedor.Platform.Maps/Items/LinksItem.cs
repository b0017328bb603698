// Stand-in for the map module's own Lantedor.Platform.Maps.Items.LinksItem, which was not shipped with the part.
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Base of the map items (images, texts) that link to entities.
    /// </summary>
    public abstract class LinksItem : EntityMapItem
    {
        protected LinksItem(IMapObject mapObject)
            : base(mapObject)
        {
        }
    }
}
