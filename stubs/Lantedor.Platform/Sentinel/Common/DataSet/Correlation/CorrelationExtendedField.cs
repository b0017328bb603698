// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationExtendedField; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// One extended field asked for: the datum it belongs to and the keys that may answer it.
    /// </summary>
    public class CorrelationExtendedField
    {
        public string OriginalId { get; set; }

        public List<string> AcceptedKeys { get; } = new List<string>();
    }
}
