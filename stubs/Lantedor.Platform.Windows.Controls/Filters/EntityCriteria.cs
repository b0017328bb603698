// Stand-in for the host's entity criteria (Lantedor.Platform.Windows.Controls.Filters); the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The entities a report is run on, as picked in an entity filter.
    /// </summary>
    public class EntityCriteria : Criteria
    {
        public List<Guid> IncludedEntities { get; set; } = new List<Guid>();

        public List<Guid> ExcludedEntities { get; set; } = new List<Guid>();

        /// <summary>
        /// True when the picked entities (areas, groups...) stand for their members, which the role resolves.
        /// </summary>
        public bool RequiresExpansion { get; set; }
    }
}
