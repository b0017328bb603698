// Stand-in for the host's Lantedor.Platform.Windows.Controls.Search.Providers.SearchProviderBase; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Search.Providers
{
    public class SearchProviderBase
    {
    }
}
