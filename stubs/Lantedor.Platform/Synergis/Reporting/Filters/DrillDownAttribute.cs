// Stand-in for the host's report drill-down attribute (Lantedor.Synergis.Reporting.Filters); the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// Marks a report that the host offers from an entity of EntityType (with a report mode for that type).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DrillDownAttribute : Attribute
    {
        public DrillDownAttribute(EntityType entityType)
            : this(entityType, 0)
        {
        }

        public DrillDownAttribute(EntityType entityType, byte mode)
        {
            EntityType = entityType;
            Mode = mode;
        }

        public EntityType EntityType { get; }

        public byte Mode { get; }
    }
}
