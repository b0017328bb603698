// Stand-in for Owin.IAppBuilder (the OWIN libraries are not served here): the application builder that
// WebApp.Start hands to the startup, holding the middleware chain and the server's properties.
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>Server and application properties; the HttpListener sits under its type's full name.</summary>
        IDictionary<string, object> Properties { get; }

        /// <summary>
        /// Adds a middleware: a type whose constructor takes the next step first, then <paramref name="args"/>.
        /// An OwinMiddleware type receives the next OwinMiddleware; any other type receives the next
        /// Func&lt;IDictionary&lt;string, object&gt;, Task&gt; and must have Invoke(IDictionary&lt;string, object&gt;).
        /// </summary>
        IAppBuilder Use(object middleware, params object[] args);
    }
}
