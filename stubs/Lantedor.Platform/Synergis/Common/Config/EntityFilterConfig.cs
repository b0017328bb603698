// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityFilterConfig; the host is not shipped.
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// What an entity filter offers: the entity types listed, which of them can be picked, and how.
    /// </summary>
    public class EntityFilterConfig
    {
        public virtual IEntityTypeCollectionData EntityTypes => new EntityTypeCollectionData();

        public virtual bool IsCheckable => true;

        public virtual IList<EntityType> SelectableEntityTypes => new List<EntityType>();

        public virtual SelectionMode SelectionMode => SelectionMode.Extended;
    }
}
