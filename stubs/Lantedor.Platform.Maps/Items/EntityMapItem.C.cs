// Stand-in for the map module's own Lantedor.Platform.Maps.Items.EntityMapItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Items
{
    public abstract partial class EntityMapItem
    {
        protected EntityMapItem()
        {
        }
    }
}
