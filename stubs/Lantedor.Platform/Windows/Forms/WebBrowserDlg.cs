// Stand-in for the host's Lantedor.Windows.Forms.WebBrowserDlg (the built-in browser dialog); the host is not shipped.
using System;

namespace Lantedor.Windows.Forms
{
    public class WebBrowserDlg : IDisposable
    {
        public void ShowDialog(object owner, string url)
        {
        }

        public void Dispose()
        {
        }
    }
}
