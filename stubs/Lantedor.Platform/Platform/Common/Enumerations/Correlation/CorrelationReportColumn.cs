// Stand-in for the host's Lantedor.Platform.Common.Enumerations.Correlation.CorrelationReportColumn; the host is not shipped.
using Lantedor.Platform.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Platform.Common.Enumerations.Correlation
{
    public class CorrelationReportColumn
    {
        public string FieldName { get; set; }

        public string DisplayName { get; set; }

        public FieldType RenderType { get; set; }

        public UnderlyingType ValueType { get; set; }

        public bool IsDisplayed { get; set; }
    }
}
