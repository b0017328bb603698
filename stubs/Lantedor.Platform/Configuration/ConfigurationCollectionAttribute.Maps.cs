// Stand-in for the host's Lantedor.Configuration.ConfigurationCollectionAttribute; the host is not shipped.
namespace Lantedor.Configuration
{
    public sealed partial class ConfigurationCollectionAttribute
    {
        /// <summary>
        /// The items are written inside the parent element rather than in a collection element of their own.
        /// </summary>
        public bool IsEmbedded { get; set; }
    }
}
