// Stand-in for the host's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    /// <summary>
    /// Names a feature flag that a privilege (or other item) depends on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class AssociatedFeatureFlagAttribute : Attribute
    {
    }
}
