// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ILoginManager; the host is not shipped.
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Net.Security;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Credentials;
using Lantedor.Synergis.Common.Interfaces.Settings;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ILoginManager
    {
        bool IsLoggedOn { get; }

        ILoginCredential UserCredentials { get; }

        bool PreventDirectoryRedirection { get; set; }

        Func<UntrustedCertificateValidationInfo, Task<bool>> UntrustedCertificateValidationCallback { get; set; }

        Func<MultiFactorChallenge, CancellationToken, Task<MultiFactorResponse>> MultiFactorChallengeHandler { get; set; }

        /// <summary>
        /// Asks the user for a new password during logon; returns null when the user cancels.
        /// </summary>
        event Func<PasswordComplexitySettings, Task<SecureString>> RequestUserChangePasswordCallback;
    }
}
