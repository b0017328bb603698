// Stand-in for the host's Lantedor.Windows.Controls.WebBrowsers.Chrome.WebBrowserEngine; the host is not shipped.
using System.Threading.Tasks;

namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    /// <summary>
    /// The browser engine, started once per process before any browser is created.
    /// </summary>
    public static class WebBrowserEngine
    {
        public static bool IsInitialized { get; }

        public static Task InitializeAsync(WebBrowserEngineSettings settings) => Task.CompletedTask;
    }
}
