// Stand-in for the host's Lantedor.Platform.Correlation.CorrelationQueryBase; the host is not shipped.
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Platform.Correlation
{
    /// <summary>
    /// Base of the queries that need correlation.
    /// </summary>
    public abstract class CorrelationQueryBase : ReportQuery
    {
        protected CorrelationQueryBase()
            : base(false)
        {
        }
    }
}
