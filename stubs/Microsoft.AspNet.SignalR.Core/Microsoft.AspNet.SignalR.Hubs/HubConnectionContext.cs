// Stand-in for the SignalR 2 server's hub client contexts and client proxies (Microsoft.AspNet.SignalR.Hubs; the
// SignalR server is not served here): Clients.All, Clients.Caller and Clients.Client(id) of a hub or of its hub
// context, on which any method called is sent to those clients.
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR.Hubs
{
    internal sealed class HubConnectionContext : IHubCallerConnectionContext
    {
        private readonly ConnectionManager _connections;
        private readonly string _hubName;
        private readonly string _callerId;

        public HubConnectionContext(ConnectionManager connections, string hubName, string callerId)
        {
            _connections = connections;
            _hubName = hubName;
            _callerId = callerId;
        }

        public dynamic All => new ClientProxy(_connections, _hubName, null);

        public dynamic Caller => new ClientProxy(_connections, _hubName, _callerId);

        public dynamic Client(string connectionId) => new ClientProxy(_connections, _hubName, connectionId);
    }

    internal sealed class HubContext : IHubContext
    {
        public HubContext(IHubConnectionContext clients)
        {
            Clients = clients;
        }

        public IHubConnectionContext Clients { get; }
    }

    /// <summary>A method called on it is queued for the clients (all of the hub when the connection id is null); the call returns a Task.</summary>
    internal sealed class ClientProxy : DynamicObject
    {
        private readonly ConnectionManager _connections;
        private readonly string _hubName;
        private readonly string _connectionId;

        public ClientProxy(ConnectionManager connections, string hubName, string connectionId)
        {
            _connections = connections;
            _hubName = hubName;
            _connectionId = connectionId;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            _connections.Send(_hubName, _connectionId, binder.Name, args);
            result = Task.FromResult(0);
            return true;
        }
    }
}
