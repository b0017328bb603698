// Stand-in for the SignalR 2 server's Microsoft.AspNet.SignalR.Hub and IHubContext (the SignalR server is not
// served here): a hub's connection events, its caller's query string and its dynamic clients. The transport
// that connects clients to hubs is not part of this stand-in yet.
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub
    {
        public HubCallerContext Context { get; set; }

        public IHubCallerConnectionContext Clients { get; set; }

        public virtual Task OnConnected() => Task.FromResult(0);

        public virtual Task OnReconnected() => Task.FromResult(0);
    }

    public class HubCallerContext
    {
        public HubCallerContext(NameValueCollection queryString)
        {
            QueryString = queryString;
        }

        public NameValueCollection QueryString { get; }
    }

    public interface IHubConnectionContext
    {
        dynamic All { get; }
    }

    public interface IHubCallerConnectionContext : IHubConnectionContext
    {
        dynamic Caller { get; }
    }

    public interface IHubContext
    {
        IHubConnectionContext Clients { get; }
    }
}
