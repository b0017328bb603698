// Stand-in for the map module's own Lantedor.Platform.Maps.Items.FieldOfViewMapItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Base of the views that show a field of view (with adorners to edit it).
    /// </summary>
    public abstract class FieldOfViewMapItem : EntityMapItem
    {
        protected FieldOfViewMapItem(Lantedor.Platform.Interfaces.Maps.IMapObject mapObject)
            : base(mapObject)
        {
        }

        public bool IsMouseOverAdorner { get; protected set; }
    }
}
