// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.AdvancedSetting; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public class AdvancedSetting
    {
        public const string RemoveNeverExpireFromCardholdersAndCredentials = "RemoveNeverExpireFromCardholdersAndCredentials";

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
