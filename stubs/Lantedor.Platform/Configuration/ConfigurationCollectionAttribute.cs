// Stand-in for the host's Lantedor.Configuration.ConfigurationCollectionAttribute; the host is not shipped.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ConfigurationCollectionAttribute : Attribute
    {
        public string Name { get; set; }

        /// <summary>
        /// The items are written inside the parent element rather than in a collection element of their own.
        /// </summary>
        public bool IsEmbedded { get; set; }
    }
}
