// Stand-in for the host's Lantedor.Platform.Audit.AuditDataStorage; the host is not shipped.
using System;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// The old and new value of an audited property of one entity.
    /// </summary>
    public class AuditDataStorage
    {
        public Guid EntityId { get; set; }

        public Guid PropertyId { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }
}
