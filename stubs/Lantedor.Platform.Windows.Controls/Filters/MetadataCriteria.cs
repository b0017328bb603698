// Stand-in for the host's metadata criteria (Lantedor.Platform.Windows.Controls.Filters); the host is not shipped.
using System.Collections.Generic;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The metadata (annotation) fields and values a reads report filters on.
    /// </summary>
    public class MetadataCriteria : Criteria
    {
        public List<MetadataItem> Values { get; set; } = new List<MetadataItem>();
    }
}
