// Stand-in for the host's Lantedor.FeatureManagement.FeatureFlagAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FeatureFlagAttribute : Attribute
    {
        public FeatureFlagAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public bool DefaultValue { get; set; }
    }
}
