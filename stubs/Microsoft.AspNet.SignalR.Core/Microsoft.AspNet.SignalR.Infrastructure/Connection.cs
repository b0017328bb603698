// Stand-in for the SignalR 2 server's long-polling connection state (the SignalR server is not served here): the
// messages queued for one client until a poll carries their cursor back, and the polls that wait for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    internal sealed class Connection
    {
        private readonly object _lock = new object();
        private readonly List<KeyValuePair<long, JToken>> _messages = new List<KeyValuePair<long, JToken>>();
        private TaskCompletionSource<bool> _changed = NewSignal();
        private long _lastId;
        private int _lastPoll;
        private int _openPolls;
        private DateTime _idleSince = DateTime.UtcNow;
        private bool _closed;

        public Connection(string id, IList<string> hubs, HubDispatcher owner, HubCallerContext context)
        {
            Id = id;
            Hubs = hubs;
            Owner = owner;
            LastContext = context;
        }

        public string Id { get; }

        /// <summary>The names of the hubs that the client asked for.</summary>
        public IList<string> Hubs { get; }

        /// <summary>The endpoint that runs the hubs of the connection.</summary>
        public HubDispatcher Owner { get; }

        /// <summary>The context of the latest request, for the hubs' OnDisconnected after a timeout.</summary>
        public HubCallerContext LastContext { get; set; }

        public void Enqueue(JToken message)
        {
            lock (_lock)
            {
                if (!_closed)
                {
                    _messages.Add(new KeyValuePair<long, JToken>(++_lastId, message));
                    Signal();
                }
            }
        }

        /// <summary>Ends the connection: an open poll answers at once, telling the client to disconnect.</summary>
        public void Close()
        {
            lock (_lock)
            {
                _closed = true;
                Signal();
            }
        }

        /// <summary>True when no poll has been open for longer than <paramref name="timeout"/>.</summary>
        public bool IsGoneFor(TimeSpan timeout)
        {
            lock (_lock)
            {
                return _openPolls == 0 && DateTime.UtcNow - _idleSince > timeout;
            }
        }

        /// <summary>
        /// Drops the messages up to the cursor <paramref name="messageId"/>, which the client has, then answers with the
        /// others as soon as there are any, when the connection closes, when a newer poll comes, or after
        /// <paramref name="keepAlive"/> with none.
        /// </summary>
        public async Task<JObject> PollAsync(string messageId, TimeSpan keepAlive)
        {
            int poll;
            lock (_lock)
            {
                poll = ++_lastPoll;
                _openPolls++;
                if (long.TryParse(messageId, NumberStyles.None, CultureInfo.InvariantCulture, out var received))
                {
                    _messages.RemoveAll(message => message.Key <= received);
                }

                Signal();
            }

            try
            {
                var keepAliveEnd = Task.Delay(keepAlive);
                while (true)
                {
                    Task changed;
                    lock (_lock)
                    {
                        if (_messages.Count > 0 || _closed || poll != _lastPoll || keepAliveEnd.IsCompleted)
                        {
                            var response = new JObject { ["C"] = _lastId.ToString(CultureInfo.InvariantCulture), ["M"] = new JArray(_messages.Select(message => message.Value)) };
                            if (_closed)
                            {
                                response["D"] = 1;
                            }

                            return response;
                        }

                        changed = _changed.Task;
                    }

                    await Task.WhenAny(changed, keepAliveEnd).ConfigureAwait(false);
                }
            }
            finally
            {
                lock (_lock)
                {
                    _openPolls--;
                    _idleSince = DateTime.UtcNow;
                }
            }
        }

        private void Signal()
        {
            var changed = _changed;
            _changed = NewSignal();
            changed.TrySetResult(true);
        }

        private static TaskCompletionSource<bool> NewSignal()
        {
            return new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }
}
