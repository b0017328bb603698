// Stand-in for the SignalR 2 server's Microsoft.AspNet.SignalR.Hub, HubCallerContext, IRequest, IHubContext and
// the hub client contexts (the SignalR server is not served here): a hub's connection events, its caller's
// context and its dynamic clients. One hub instance serves one call or connection event.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub
    {
        public HubCallerContext Context { get; set; }

        public IHubCallerConnectionContext Clients { get; set; }

        public virtual Task OnConnected() => Task.FromResult(0);

        public virtual Task OnReconnected() => Task.FromResult(0);

        /// <param name="stopCalled">True when the client stopped the connection, false when it was gone longer than the disconnect timeout.</param>
        public virtual Task OnDisconnected(bool stopCalled) => Task.FromResult(0);
    }

    /// <summary>The connection and the request (headers, query string, user) that a hub call comes with.</summary>
    public class HubCallerContext
    {
        public HubCallerContext(IRequest request, string connectionId)
        {
            Request = request;
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }

        public IRequest Request { get; }

        public NameValueCollection Headers => Request.Headers;

        public NameValueCollection QueryString => Request.QueryString;

        public IPrincipal User => Request.User;
    }

    public interface IRequest
    {
        NameValueCollection Headers { get; }

        NameValueCollection QueryString { get; }

        IPrincipal User { get; }

        /// <summary>The OWIN environment of the request (its client certificate under "ssl.ClientCertificate").</summary>
        IDictionary<string, object> Environment { get; }
    }

    public interface IHubConnectionContext
    {
        /// <summary>Every connection of the hub; a method called on it is called on each of their clients.</summary>
        dynamic All { get; }

        /// <summary>The connection of that id.</summary>
        dynamic Client(string connectionId);
    }

    public interface IHubCallerConnectionContext : IHubConnectionContext
    {
        /// <summary>The connection the call comes from.</summary>
        dynamic Caller { get; }
    }

    public interface IHubContext
    {
        IHubConnectionContext Clients { get; }
    }
}
