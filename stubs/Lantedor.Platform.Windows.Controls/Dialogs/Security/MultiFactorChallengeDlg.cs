// Stand-in for the host's Lantedor.Platform.Windows.Controls.Dialogs.Security.MultiFactorChallengeDlg; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Windows.Controls.Dialogs.Security
{
    /// <summary>
    /// The dialog that answers a multi-factor authentication challenge.
    /// </summary>
    public class MultiFactorChallengeDlg : Window, IDisposable
    {
        public MultiFactorChallengeDlg(MultiFactorChallenge challenge)
        {
        }

        public MultiFactorResponse Result { get; private set; }

        public void Dispose()
        {
        }
    }
}
