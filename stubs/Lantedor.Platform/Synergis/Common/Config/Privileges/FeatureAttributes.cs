// Stand-in for the host's Lantedor.Synergis.Common.Config.Privileges.FeatureAttributes; the host is not shipped.
using System;
using Lantedor.Sentinel.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config.Privileges
{
    /// <summary>
    /// Describes a feature id (a field of FeaturesGuid): its name and description resources, its image,
    /// the license feature it needs, its child features and its initial value on an appliance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FeatureAttributes : Attribute
    {
        public int Name { get; set; }

        public int Description { get; set; }

        public Images.SmallImage Image { get; set; }

        public string LicenseCheck { get; set; }

        public string[] Children { get; set; } = new string[0];

        public bool ApplianceInitialValue { get; set; }
    }
}
