// Stand-in for the host's Lantedor.Configuration.ConfigurationCollectionItemAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ConfigurationCollectionItemAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
