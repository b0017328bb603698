/*
 * Opens a URL. An absolute http or https address is handed to the operating system shell, falling
 * back to the in-app WebBrowserDlg if that throws, and any other non-blank string goes straight to
 * the dialog.
 */
namespace Lantedor.Platform.Windows.Controls
{
    using System;
    using System.Diagnostics;
    using Lantedor.Windows.Forms;

    public static class WebLauncher
    {
        #region Public methods

        /// <summary>
        /// Display url dialog.
        /// </summary>
        /// <param name="url">Url to display.</param>
        /// <returns>True, if we could display url.</returns>
        public static bool Display(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                if (IsUriValid(url))
                {
                    try
                    {
                        Process.Start(url);
                    }
                    catch
                    {
                        StartWebBrowser(url);
                    }
                }
                else
                {
                    StartWebBrowser(url);
                }

                // True means only that one path was attempted, since the shell or dialog result is
                // not checked; null, empty or whitespace input returns false.
                return true;
            }

            return false;
        }

        #endregion

        #region Private method

        private static void StartWebBrowser(string url)
        {
            using (WebBrowserDlg webBrowserDlg = new WebBrowserDlg())
            {
                webBrowserDlg.ShowDialog(null, url);
            }
        }

        private static bool IsUriValid(string uri)
        {
            Uri uriResult;
            // A relative string, or an absolute one with another scheme such as ftp or file,
            // yields false.
            return Uri.TryCreate(uri, UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        #endregion
    }
}
