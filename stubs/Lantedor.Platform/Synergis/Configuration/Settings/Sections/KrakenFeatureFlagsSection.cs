// Stand-in for the host's Lantedor.Synergis.Configuration.Settings.Sections.KrakenFeatureFlagsSection; the host is not shipped.
namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    /// <summary>
    /// The general feature-flag settings of the client.
    /// </summary>
    public class KrakenFeatureFlagsSection
    {
        public bool EnableMapObjectDetailsViewOnMap { get; set; }
    }
}
