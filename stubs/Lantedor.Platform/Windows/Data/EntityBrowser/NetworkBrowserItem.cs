// Stand-in for the host's Lantedor.Windows.Data.EntityBrowser.NetworkBrowserItem; the host is not shipped.
namespace Lantedor.Windows.Data.EntityBrowser
{
    public class NetworkBrowserItem
    {
    }
}
