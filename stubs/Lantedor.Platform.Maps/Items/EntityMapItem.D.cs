// Stand-in for the map module's own Lantedor.Platform.Maps.Items.EntityMapItem, which was not shipped with the part.
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Maps.Items
{
    public abstract partial class EntityMapItem
    {
        /// <summary>The event fields the entity's bubble shows.</summary>
        public FieldsCollection BubbleEntityFields { get; set; }
    }
}
