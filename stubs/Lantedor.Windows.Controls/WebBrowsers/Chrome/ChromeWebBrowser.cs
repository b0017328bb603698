// Stand-in for the host's Lantedor.Windows.Controls.WebBrowsers.Chrome.ChromeWebBrowser; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Controls;
using Lantedor.Network;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Security.Authentication;

namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    /// <summary>
    /// The embedded web browser.
    /// </summary>
    public class ChromeWebBrowser : Control, IDisposable
    {
        public bool DisableContextMenu { get; set; }

        public IList<Cookie> Cookies { get; } = new List<Cookie>();

        public event EventHandler<RequestEventArgs> RequestStarted;

        public event EventHandler<RequestFinishedEventArgs> RequestFinished;

        public event EventHandler<UntrustedCertificateEventArgs> UntrustedCertificate;

        public Task WaitForInitializationAsync() => Task.CompletedTask;

        public Task ExecuteScriptAsync(string script) => Task.CompletedTask;

        public void DisplayEmptyPage()
        {
        }

        public void Dispose()
        {
        }
    }
}
