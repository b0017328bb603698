using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR;
using TelroTo.Business.Model.SignalR;

namespace TelroTo.WebApi.SignalR
{
    /// <summary>
    /// The slaves connected to the <see cref="Master"/> hub, by GUS id: the sessions that the hub
    /// records, and the "execute" messages sent to them through the hub context.
    /// </summary>
    public class SlaveConnections : ISlaveConnections
    {
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>(StringComparer.OrdinalIgnoreCase);

        public Session GetSession(string gusId)
        {
            return _sessions.TryGetValue(gusId, out var session) ? session : null;
        }

        public bool Execute(string gusId, object message)
        {
            var session = GetSession(gusId);
            if (session == null || !session.IsAuthenticated)
            {
                return false;
            }

            GlobalHost.ConnectionManager.GetHubContext<Master>().Clients.Client(session.ConnectionId).execute(message);
            return true;
        }

        /// <summary>
        /// Keeps the session, in place of an older one of the same slave unless that one is
        /// authenticated and this one awaits trust.
        /// </summary>
        internal void Connected(Session session)
        {
            _sessions.AddOrUpdate(session.GusId, session, (gusId, current) => current.IsAuthenticated && !session.IsAuthenticated ? current : session);
        }

        /// <summary>
        /// Forgets the session of that connection, unless its slave has connected again since.
        /// </summary>
        internal void Disconnected(string connectionId)
        {
            foreach (var pair in _sessions)
            {
                if (pair.Value.ConnectionId == connectionId)
                {
                    ((ICollection<KeyValuePair<string, Session>>)_sessions).Remove(pair);
                }
            }
        }
    }
}
