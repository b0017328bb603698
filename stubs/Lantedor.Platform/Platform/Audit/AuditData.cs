// Stand-in for the host's Lantedor.Platform.Audit.AuditData; the host is not shipped.
using System;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// One audited change of a property; ValueEx tells which part of the value changed.
    /// </summary>
    public class AuditData
    {
        public AuditData(Guid entityId, Guid propertyId, string oldValue, string newValue)
        {
            EntityId = entityId;
            PropertyId = propertyId;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Guid EntityId { get; }

        public Guid PropertyId { get; }

        public string OldValue { get; }

        public string NewValue { get; }

        public string ValueEx { get; set; }
    }
}
