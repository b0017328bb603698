// Stand-in for the host's Lantedor.Platform.Security.Utilities.ILoginEnvironment; the host is not shipped.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Platform.Security.Authentication.Passive;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Security.Utilities
{
    /// <summary>
    /// A web sign-in run against an identity provider, shown in a browser.
    /// </summary>
    public interface ILoginEnvironment : IDisposable
    {
        /// <summary>
        /// The browser control the sign-in pages are shown in.
        /// </summary>
        object Browser { get; set; }

        void SetApplicationType(ApplicationType applicationType);

        void ConfigureForDirectory(string hostName, int port, int httpsPort, X509Certificate2 certificate);

        Task<PassiveAuthSignInResult> AuthenticateAsync(CancellationToken cancellationToken);
    }
}
