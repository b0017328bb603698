// Stand-in for the host's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    /// <summary>
    /// Names a feature flag that a privilege (or other item) depends on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AssociatedFeatureFlagAttribute : Attribute
    {
        /// <summary>
        /// The flag is the property flagName of the category type.
        /// </summary>
        public AssociatedFeatureFlagAttribute(Type category, string flagName, bool inverted)
        {
            Category = category;
            FlagName = flagName;
            Inverted = inverted;
        }

        public Type Category { get; }

        public string FlagName { get; }

        public bool Inverted { get; }

        public AssociatedFeatureFlagAttribute()
        {
        }
    }
}
