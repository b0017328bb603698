// Stand-in for the host's Lantedor.Platform.BusinessObjects.RequestEventArgs; the host is not shipped.
using System.Net;

namespace Lantedor.Platform.BusinessObjects
{
    public class RequestEventArgs
    {
        public WebRequest Request { get; set; }
    }
}
