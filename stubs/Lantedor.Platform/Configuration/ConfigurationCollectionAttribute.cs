// Stand-in for the host's Lantedor.Configuration.ConfigurationCollectionAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed partial class ConfigurationCollectionAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
