// Stand-in for Microsoft.Owin.OwinMiddleware (the OWIN libraries are not served here): a middleware step
// that works on an IOwinContext and calls Next to go on.
using System.Threading.Tasks;

namespace Microsoft.Owin
{
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next)
        {
            Next = next;
        }

        protected OwinMiddleware Next { get; }

        public abstract Task Invoke(IOwinContext context);
    }
}
