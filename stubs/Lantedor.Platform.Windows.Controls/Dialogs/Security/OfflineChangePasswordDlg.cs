// Stand-in for the host's Lantedor.Platform.Windows.Controls.Dialogs.Security.OfflineChangePasswordDlg; the host is not shipped.
using System;
using System.Security;
using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Settings;

namespace Lantedor.Platform.Windows.Controls.Dialogs.Security
{
    /// <summary>
    /// The dialog that asks for a new password during logon, before the workspace is connected.
    /// </summary>
    public class OfflineChangePasswordDlg : Window, IDisposable
    {
        public SecureString Password { get; private set; }

        public void Initialize(PasswordComplexitySettings passwordComplexitySettings, SecureString currentPassword)
        {
        }

        public void Dispose()
        {
        }
    }
}
