// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonStatusEventArgs; the host is not shipped.
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LogonStatusEventArgs
    {
        public LogonResult Code { get; set; }

        public string Server { get; set; }

        public int Port { get; set; }
    }
}
