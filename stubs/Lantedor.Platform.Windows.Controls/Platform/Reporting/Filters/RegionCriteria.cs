// Stand-in for the host's region criteria (Lantedor.Platform.Reporting.Filters); the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Reporting.Filters
{
    /// <summary>
    /// The regions where the reads were made.
    /// </summary>
    public class RegionCriteria : Criteria
    {
        public List<Polygon> Regions { get; set; } = new List<Polygon>();
    }
}
