// Stand-in for the host's Lantedor.Platform.Shared.Platform.Client.Platform.Client.Platform.Client.Windows.Data.Properties.StringId (named string resources); the host is not shipped.
namespace Lantedor.Platform.Shared.Platform.Client.Platform.Client.Platform.Client.Windows.Data.Properties
{
    public enum StringId
    {
        Normal,
        Emailng_High_priority_label,
        Emailng_Low_priority_label
    }
}
