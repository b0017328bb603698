// Stand-in for the host's Lantedor.Platform.Audit.AuditFormatter; the host is not shipped.
using System.Collections.Generic;
using System.Globalization;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// Turns a stored change into audit data and audit data into display text.
    /// </summary>
    public abstract class AuditFormatter
    {
        public abstract IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute);

        public virtual AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null) => new AuditDataDisplay(data, data.NewValue);
    }
}
