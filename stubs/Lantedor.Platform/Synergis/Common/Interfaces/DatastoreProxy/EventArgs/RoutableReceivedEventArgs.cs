// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.RoutableReceivedEventArgs; the host is not shipped.
using Lantedor.Synergis.Routables;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class RoutableReceivedEventArgs : System.EventArgs
    {
        public RoutableReceivedEventArgs(Routable routable)
        {
            Routable = routable;
        }

        public Routable Routable { get; }
    }
}
