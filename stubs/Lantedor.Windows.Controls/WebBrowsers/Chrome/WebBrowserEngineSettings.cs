// Stand-in for the host's Lantedor.Windows.Controls.WebBrowsers.Chrome.WebBrowserEngineSettings; the host is not shipped.
namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public class WebBrowserEngineSettings
    {
        /// <summary>
        /// Settings that keep no cookies or cache between runs, with the engine's files under dataFolder.
        /// </summary>
        public static WebBrowserEngineSettings GetIncognitoModeSettings(string dataFolder) => new WebBrowserEngineSettings();
    }
}
