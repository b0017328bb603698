// Stand-in for the host's Lantedor.Platform.BusinessObjects.ILogonDlg; the host is not shipped.
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.BusinessObjects
{
    /// <summary>
    /// The logon dialog the workspace shows to sign in to a directory.
    /// </summary>
    public interface ILogonDlg
    {
        IDirectoryConnection ConnectionInfo { get; }

        bool IsActive { get; }

        bool IsVisible { get; }

        void Initialize(IWorkspace workspace);

        void LoadOverrideUserConnectionData(IDirectoryConnection directoryConnection);

        void ClearPassword();

        void LoadPreferences();

        void SetStatusDetailsToVisible();

        void Display();

        void Hide();

        void SetOwner(Window owner);

        void SetUntrustedCertificateValidationCallback();
    }
}
