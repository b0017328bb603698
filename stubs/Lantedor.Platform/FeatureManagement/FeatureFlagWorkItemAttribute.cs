// Stand-in for the host's Lantedor.FeatureManagement.FeatureFlagWorkItemAttribute; the host is not shipped.
using System;

namespace Lantedor.FeatureManagement
{
    /// <summary>
    /// Names the work item that introduced a feature flag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FeatureFlagWorkItemAttribute : Attribute
    {
        public FeatureFlagWorkItemAttribute(int workItem)
        {
            WorkItem = workItem;
        }

        public int WorkItem { get; }
    }
}
