// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults.CorrelationExtendedFieldResult; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults
{
    public class CorrelationExtendedFieldResult
    {
        public string Key { get; set; }

        public string OriginalId { get; set; }

        public string Content { get; set; }

        public Guid SourceRole { get; set; }
    }
}
