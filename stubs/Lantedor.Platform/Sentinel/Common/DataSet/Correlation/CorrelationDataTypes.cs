// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataTypes; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    public static class CorrelationDataTypes
    {
        public static class Events
        {
            public static readonly Guid CameraEventId = Guid.NewGuid();
        }
    }
}
