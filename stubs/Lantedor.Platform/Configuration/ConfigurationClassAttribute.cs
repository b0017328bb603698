// Stand-in for the host's Lantedor.Configuration.ConfigurationClassAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationClassAttribute : Attribute
    {
        public string DefaultName { get; set; }
    }
}
