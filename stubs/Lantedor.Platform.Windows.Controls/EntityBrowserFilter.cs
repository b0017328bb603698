// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserFilter; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserFilter
    {
        public IEntityTypeCollectionData EntityTypes { get; set; } = new EntityTypeCollectionData();

        /// <summary>
        /// The text the entity names must contain; empty for no text filter.
        /// </summary>
        public string TextFilter { get; set; }

        /// <summary>
        /// The only entities to show; null for no such limit.
        /// </summary>
        public IEnumerable<Guid> DataSource { get; set; }
    }
}
