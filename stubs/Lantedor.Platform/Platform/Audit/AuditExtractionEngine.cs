// Stand-in for the host's Lantedor.Platform.Audit.AuditExtractionEngine; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// Compares two objects property by property through their audit attributes. This stand-in
    /// reports no change.
    /// </summary>
    public static class AuditExtractionEngine
    {
        public static IEnumerable<AuditData> GetAuditData(Guid entityId, object oldValue, object newValue) => Enumerable.Empty<AuditData>();
    }
}
