// Stand-in for the host's Lantedor.Platform.Audit.Formatters.AuditFormatterLoaderBase; the host is not shipped.
using System.Collections.Generic;

using Lantedor.Platform.Audit;

namespace Lantedor.Platform.Audit.Formatters
{
    /// <summary>
    /// Base of the classes the audit engine loads to learn the audit attributes of a module.
    /// </summary>
    public abstract class AuditFormatterLoaderBase
    {
        private readonly List<AuditAttribute> m_auditAttributes = new List<AuditAttribute>();

        public IReadOnlyList<AuditAttribute> AuditAttributes => m_auditAttributes;

        public abstract void AddAuditAttributes();

        protected void AddAuditAttribute(AuditAttribute auditAttribute) => m_auditAttributes.Add(auditAttribute);
    }
}
