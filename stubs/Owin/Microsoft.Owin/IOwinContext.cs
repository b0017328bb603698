// Stand-in for Microsoft.Owin.IOwinContext and OwinContext (the OWIN libraries are not served here): typed
// access to one request's OWIN environment.
using System.Collections.Generic;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }

        IOwinRequest Request { get; }

        IOwinResponse Response { get; }
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment;
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
        }

        public IDictionary<string, object> Environment { get; }

        public IOwinRequest Request { get; }

        public IOwinResponse Response { get; }
    }
}
