// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataSourceQuery; the host is not shipped.
using System.Collections.ObjectModel;
using Lantedor.Platform.Correlation;
using Lantedor.Synergis.Common.Interfaces.Correlation;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// The part of a correlation query that one data source answers.
    /// </summary>
    public class CorrelationDataSourceQuery : CorrelationQueryBase
    {
        public string CultureName { get; set; }

        public Collection<CorrelationSearchParameter> AdditionalParameters { get; set; } = new Collection<CorrelationSearchParameter>();
    }
}
