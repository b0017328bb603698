// Stand-in for the host's Lantedor.Platform.Windows.Controls.Dialogs.Security.SecureLogonConfirmationDlg; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Net.Security;

namespace Lantedor.Platform.Windows.Controls.Dialogs.Security
{
    /// <summary>
    /// The dialog that asks whether to trust the directory's untrusted certificate.
    /// </summary>
    public class SecureLogonConfirmationDlg : Window, IDisposable
    {
        public SecureLogonConfirmationDlg(IWorkspace workspace, UntrustedCertificateValidationInfo certificateInfo)
        {
        }

        public bool Result { get; private set; }

        public void Dispose()
        {
        }
    }
}
