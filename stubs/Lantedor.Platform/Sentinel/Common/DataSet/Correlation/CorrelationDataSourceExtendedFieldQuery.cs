// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataSourceExtendedFieldQuery; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Platform.Correlation;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// Asks a data source for fields that are fetched apart from the data (such as thumbnails).
    /// </summary>
    public class CorrelationDataSourceExtendedFieldQuery : CorrelationQueryBase
    {
        public List<CorrelationExtendedField> Fields { get; } = new List<CorrelationExtendedField>();
    }
}
