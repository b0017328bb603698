// Stand-in for the host's Lantedor.Synergis.Common.Config.IDirectoryConnection; the host is not shipped.
using Lantedor.Platform.Security.Credentials;

namespace Lantedor.Synergis.Common.Config
{
    public interface IDirectoryConnection
    {
        string Directory { get; }

        bool AutoConnect { get; }

        ILoginCredential UserCredential { get; }

        ILoginCredential SupervisorCredential { get; }
    }
}
