// Stand-in for the host's Lantedor.Platform.Audit.AuditAttribute; the host is not shipped.
using System;
using System.Globalization;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// Marks an audited property; DescriptionId is the string resource that names it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public abstract class AuditAttribute : Attribute
    {
        protected AuditAttribute(int descriptionId)
        {
            DescriptionId = descriptionId;
        }

        public int DescriptionId { get; }

        public string GetPropertyDescription(CultureInfo culture = null) => TLanguage.GetString(DescriptionId, culture);
    }
}
