// Stand-in for the host's Lantedor.Windows.Controls.WebBrowsers.Chrome.ChromeWebBrowser; the host is not shipped.
namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public partial class ChromeWebBrowser
    {
    }
}
