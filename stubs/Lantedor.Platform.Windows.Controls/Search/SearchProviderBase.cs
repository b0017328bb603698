// Stand-in for the host's Lantedor.Platform.Windows.Controls.Search.SearchProviderBase; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Search
{
    public class SearchProviderBase
    {
    }
}
