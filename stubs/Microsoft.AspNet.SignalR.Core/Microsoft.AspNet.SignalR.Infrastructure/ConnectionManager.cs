// Stand-in for the SignalR 2 server's connection manager (Microsoft.AspNet.SignalR.Infrastructure.IConnectionManager;
// the SignalR server is not served here): the connections of the process, their connection tokens, the messages
// sent to them and the disconnect timeout.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        /// <summary>The clients of the hub <typeparamref name="T"/>, to call them from outside the hub.</summary>
        IHubContext GetHubContext<T>() where T : Hub;
    }

    internal sealed class ConnectionManager : IConnectionManager
    {
        private static readonly TimeSpan TimeoutCheckPeriod = TimeSpan.FromSeconds(1);

        private readonly ConcurrentDictionary<string, Connection> _connections = new ConcurrentDictionary<string, Connection>(StringComparer.Ordinal);
        private readonly byte[] _tokenKey = new byte[32];
        private readonly Timer _timeoutCheck;

        public ConnectionManager()
        {
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(_tokenKey);
            }

            _timeoutCheck = new Timer(state => DisconnectTimedOut(), null, TimeoutCheckPeriod, TimeoutCheckPeriod);
        }

        public static JsonSerializer Serializer { get; } = new JsonSerializer();

        public IHubContext GetHubContext<T>() where T : Hub
        {
            return new HubContext(new HubConnectionContext(this, typeof(T).Name, null));
        }

        /// <summary>The connection token handed out at negotiation: the connection id, signed with a key of this process.</summary>
        public string CreateToken(string connectionId)
        {
            return connectionId + ":" + Sign(connectionId);
        }

        /// <summary>The connection id of a token that this process signed, or null.</summary>
        public string ReadToken(string token)
        {
            var separator = token?.LastIndexOf(':') ?? -1;
            if (separator <= 0)
            {
                return null;
            }

            var connectionId = token.Substring(0, separator);
            return Sign(connectionId) == token.Substring(separator + 1) ? connectionId : null;
        }

        /// <summary>Keeps the connection, in place of an older one of the same id.</summary>
        public void Add(Connection connection)
        {
            _connections[connection.Id] = connection;
        }

        public Connection Find(string connectionId)
        {
            return connectionId != null && _connections.TryGetValue(connectionId, out var connection) ? connection : null;
        }

        /// <summary>Forgets the connection; false when it was forgotten already.</summary>
        public bool Remove(Connection connection)
        {
            return ((ICollection<KeyValuePair<string, Connection>>)_connections).Remove(new KeyValuePair<string, Connection>(connection.Id, connection));
        }

        /// <summary>
        /// Queues the call of <paramref name="method"/> on the hub's client of the connection
        /// <paramref name="connectionId"/>, or of every connection of the hub when it is null.
        /// </summary>
        public void Send(string hubName, string connectionId, string method, object[] args)
        {
            var message = new JObject { ["H"] = hubName, ["M"] = method, ["A"] = JArray.FromObject(args, Serializer) };
            var targets = connectionId == null ? _connections.Values : new[] { Find(connectionId) }.Where(connection => connection != null);
            foreach (var connection in targets.Where(connection => connection.Hubs.Contains(hubName, StringComparer.OrdinalIgnoreCase)))
            {
                connection.Enqueue(message);
            }
        }

        private string Sign(string connectionId)
        {
            using (var hmac = new HMACSHA256(_tokenKey))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(connectionId))).Replace("-", string.Empty);
            }
        }

        /// <summary>The connections with no poll open for longer than the disconnect timeout are disconnected.</summary>
        private void DisconnectTimedOut()
        {
            var timeout = GlobalHost.Configuration.DisconnectTimeout;
            foreach (var connection in _connections.Values.Where(connection => connection.IsGoneFor(timeout)).ToList())
            {
                var _ = connection.Owner.DisconnectAsync(connection, connection.LastContext, false);
            }
        }
    }
}
