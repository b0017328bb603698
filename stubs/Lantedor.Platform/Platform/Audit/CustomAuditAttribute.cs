// Stand-in for the host's Lantedor.Platform.Audit.CustomAuditAttribute; the host is not shipped.
using System;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// Audits a property through the given AuditFormatter type.
    /// </summary>
    public class CustomAuditAttribute : AuditAttribute
    {
        public CustomAuditAttribute(string propertyId, int descriptionId, Type formatterType)
            : base(descriptionId)
        {
            PropertyId = new Guid(propertyId);
            FormatterType = formatterType;
        }

        public Guid PropertyId { get; }

        public Type FormatterType { get; }
    }
}
