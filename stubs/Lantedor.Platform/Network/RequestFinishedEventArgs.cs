// Stand-in for the host's Lantedor.Network.RequestFinishedEventArgs; the host is not shipped.
using System.Net;

namespace Lantedor.Network
{
    public class RequestFinishedEventArgs
    {
        public WebRequest Request { get; set; }

        public HttpStatusCode ResponseStatus { get; set; }
    }
}
