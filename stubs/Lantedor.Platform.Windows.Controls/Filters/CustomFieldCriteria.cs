// Stand-in for the host's custom field criteria (Lantedor.Platform.Windows.Controls.Filters); the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The custom field values a report filters on.
    /// </summary>
    public class CustomFieldCriteria : Criteria
    {
        public List<CustomFieldFilterValue> FilterValues { get; set; } = new List<CustomFieldFilterValue>();
    }
}
