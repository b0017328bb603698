// Stand-in for the host's Lantedor.Platform.Windows.Controls.Dialogs.Security.ChangePasswordDlg; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Dialogs.Security
{
    /// <summary>
    /// The dialog where the logged-on user changes their password.
    /// </summary>
    public class ChangePasswordDlg : Window, IDisposable
    {
        public bool AutoChangePassword { get; set; }

        public void Initialize(IWorkspace workspace)
        {
        }

        public void Dispose()
        {
        }
    }
}
