// Stand-in for the host's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    public sealed partial class AssociatedFeatureFlagAttribute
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
    }
}
