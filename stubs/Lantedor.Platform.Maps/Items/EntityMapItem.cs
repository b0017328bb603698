// Stand-in for the map module's own Lantedor.Platform.Maps.Items.EntityMapItem, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Base of the map items that show an entity.
    /// </summary>
    public abstract class EntityMapItem : MapItem
    {
        protected Guid m_entityId;

        protected EntityMapItem(Guid entityId)
        {
            m_entityId = entityId;
        }

        protected EntityMapItem(IMapObject mapObject)
            : base(mapObject)
        {
        }

        public Guid EntityId
        {
            get { return m_entityId; }
            set
            {
                if (m_entityId != value)
                {
                    m_entityId = value;
                    OnEntityIdChanged();
                }
            }
        }

        public virtual IList<Guid> LinkedEntities => new List<Guid>();

        public virtual IList<EntityType> SupportedEntityTypes => new List<EntityType>();

        protected virtual void OnEntityIdChanged()
        {
        }

        protected EntityMapItem()
        {
        }

        /// <summary>The event fields the entity's bubble shows.</summary>
        public FieldsCollection BubbleEntityFields { get; set; }
    }
}
