// Stand-in for the host's Lantedor.Configuration.ConfigurationPropertyAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ConfigurationPropertyAttribute : Attribute
    {
        public string Name { get; set; }

        public bool IsRequired { get; set; }

        public object DefaultValue { get; set; }
    }
}
