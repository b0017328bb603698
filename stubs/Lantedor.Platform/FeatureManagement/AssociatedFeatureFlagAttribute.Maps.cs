// Stand-in for the host's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    public sealed partial class AssociatedFeatureFlagAttribute
    {
        public AssociatedFeatureFlagAttribute()
        {
        }

        /// <summary>
        /// The feature flag (a property of a flag category) the item depends on, and the value that turns it on.
        /// </summary>
        public AssociatedFeatureFlagAttribute(Type category, string flag, bool value)
        {
            Category = category;
            Flag = flag;
            Value = value;
        }

        public Type Category { get; }

        public string Flag { get; }

        public bool Value { get; }
    }
}
