// Stand-in for the map module's own Lantedor.Platform.Maps.Items.LinksItem, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;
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

        public IList<IMapObjectStateColor> ItemStateColors { get; set; }

        public bool IsLinksBoxOpen { get; protected set; }

        public IEnumerable<Guid> Links => GetLinks();

        public IEnumerable<Guid> GetLinks()
        {
            return LinkedEntities;
        }

        public IEnumerable<Guid> GetFloors()
        {
            return new List<Guid>();
        }
    }
}
