// Stand-in for the SignalR 2 server's hub endpoint under "/signalr" (the SignalR server is not served here), written
// from what the 2.4.2 client sends: negotiate, then the long-polling transport's connect, start, poll, send, reconnect
// and abort. The other transports are refused, so that the client falls back to long polling. Hubs are the public
// Hub classes of the loaded assemblies, named by their class name, made by the dependency resolver or else by their
// parameterless constructor, one per call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Infrastructure;
using Microsoft.Owin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Hubs
{
    internal sealed class HubDispatcher : OwinMiddleware
    {
        private const string LongPolling = "longPolling";
        private static readonly PathString Root = new PathString("/signalr");
        /// <summary>
        /// Hubs are keyed only by class name, ignoring case, and when several classes share a name
        /// the first one found keeps it; the SignalR server also honours HubNameAttribute.
        /// </summary>
        private static readonly Lazy<Dictionary<string, Type>> HubTypes = new Lazy<Dictionary<string, Type>>(FindHubTypes);

        private readonly IDependencyResolver _resolver;
        private readonly ConnectionManager _connections;

        public HubDispatcher(OwinMiddleware next, IDependencyResolver resolver, ConnectionManager connections)
            : base(next)
        {
            _resolver = resolver;
            _connections = connections;
        }

        /// <summary>How long a poll waits for messages: a third of the disconnect timeout.</summary>
        private static TimeSpan KeepAlive => TimeSpan.FromTicks(GlobalHost.Configuration.DisconnectTimeout.Ticks / 3);

        public override async Task Invoke(IOwinContext context)
        {
            if (!context.Request.Path.StartsWithSegments(Root, out var rest))
            {
                await Next.Invoke(context).ConfigureAwait(false);
                return;
            }

            var request = new Request(context.Request);
            var response = context.Response;
            var action = rest.Value.Trim('/').ToLowerInvariant();
            if (!TryGetHubs(request.QueryString["connectionData"], out var hubs, out var error))
            {
                await WriteTextAsync(response, 400, error).ConfigureAwait(false);
                return;
            }

            if (action == "negotiate")
            {
                await WriteJsonAsync(response, Negotiate(request)).ConfigureAwait(false);
                return;
            }

            var connectionId = _connections.ReadToken(request.QueryString["connectionToken"]);
            if (connectionId == null)
            {
                await WriteTextAsync(response, 403, "Unknown connection token.").ConfigureAwait(false);
                return;
            }

            // Here any transport but long polling gets 400; the SignalR server also serves
            // WebSockets, server-sent events and forever frames.
            if (request.QueryString["transport"] != LongPolling)
            {
                await WriteTextAsync(response, 400, "Only the longPolling transport is supported.").ConfigureAwait(false);
                return;
            }

            var caller = new HubCallerContext(request, connectionId);
            var connection = _connections.Find(connectionId);
            if (connection != null)
            {
                connection.LastContext = caller;
            }

            switch (action)
            {
                case "connect":
                    connection = new Connection(connectionId, hubs, this, caller);
                    _connections.Add(connection);
                    await RaiseAsync(hubs, caller, hub => hub.OnConnected()).ConfigureAwait(false);
                    await WriteJsonAsync(response, new JObject { ["C"] = "0", ["S"] = 1, ["M"] = new JArray() }).ConfigureAwait(false);
                    break;
                case "start":
                    await WriteJsonAsync(response, new JObject { ["Response"] = "started" }).ConfigureAwait(false);
                    break;
                case "poll":
                case "reconnect":
                    if (connection == null)
                    {
                        // Gone past the disconnect timeout, or stopped: the client is told to disconnect.
                        await WriteJsonAsync(response, new JObject { ["C"] = "0", ["D"] = 1, ["M"] = new JArray() }).ConfigureAwait(false);
                        break;
                    }

                    if (action == "reconnect")
                    {
                        await RaiseAsync(connection.Hubs, caller, hub => hub.OnReconnected()).ConfigureAwait(false);
                    }

                    // A poll waits at most a third of the disconnect timeout (10 seconds for a
                    // 30-second timeout); the SignalR server keeps a long poll open for up to
                    // ConnectionTimeout, which is 110 seconds by default.
                    var messages = await connection.PollAsync(request.QueryString["messageId"], action == "poll" ? KeepAlive : TimeSpan.Zero).ConfigureAwait(false);
                    await WriteJsonAsync(response, messages).ConfigureAwait(false);
                    break;
                case "send":
                    string body;
                    using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                    {
                        body = await reader.ReadToEndAsync().ConfigureAwait(false);
                    }

                    await WriteJsonAsync(response, await InvokeAsync(JObject.Parse(ParseForm(body)["data"]), caller).ConfigureAwait(false)).ConfigureAwait(false);
                    break;
                case "abort":
                    if (connection != null)
                    {
                        await DisconnectAsync(connection, caller, true).ConfigureAwait(false);
                    }

                    await WriteTextAsync(response, 200, string.Empty).ConfigureAwait(false);
                    break;
                default:
                    await WriteTextAsync(response, 404, string.Empty).ConfigureAwait(false);
                    break;
            }
        }

        /// <summary>Forgets the connection and raises its hubs' OnDisconnected, once.</summary>
        public async Task DisconnectAsync(Connection connection, HubCallerContext context, bool stopCalled)
        {
            if (_connections.Remove(connection))
            {
                connection.Close();
                await RaiseAsync(connection.Hubs, context, hub => hub.OnDisconnected(stopCalled)).ConfigureAwait(false);
            }
        }

        private JObject Negotiate(Request request)
        {
            var connectionId = Guid.NewGuid().ToString();
            // ConnectionTimeout here is sent as the keep-alive span, not the configured
            // ConnectionTimeout, and TryWebSockets is always false; the SignalR server reports
            // true when it can serve WebSockets.
            return new JObject
            {
                ["Url"] = Root.Value,
                ["ConnectionToken"] = _connections.CreateToken(connectionId),
                ["ConnectionId"] = connectionId,
                ["KeepAliveTimeout"] = KeepAlive.TotalSeconds * 2,
                ["DisconnectTimeout"] = GlobalHost.Configuration.DisconnectTimeout.TotalSeconds,
                ["ConnectionTimeout"] = KeepAlive.TotalSeconds,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = request.QueryString["clientProtocol"],
                ["TransportConnectTimeout"] = 5.0,
                ["LongPollDelay"] = 0.0
            };
        }

        /// <summary>
        /// Calls the hub method that the invocation names ({"H": hub, "M": method, "A": arguments, "I": call id}): the
        /// answer carries the call id and the method's result ("R") or an error ("E").
        /// </summary>
        private async Task<JObject> InvokeAsync(JObject invocation, HubCallerContext caller)
        {
            // The invocation's state ("S") is neither read nor sent back, unlike the SignalR
            // server, which returns it so that caller state round-trips; HubMethodNameAttribute is
            // not honoured here either.
            var answer = new JObject { ["I"] = invocation.Value<string>("I") };
            var hubName = invocation.Value<string>("H");
            var methodName = invocation.Value<string>("M");
            var args = invocation["A"] as JArray ?? new JArray();
            HubTypes.Value.TryGetValue(hubName ?? string.Empty, out var hubType);
            var method = hubType?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => !m.IsSpecialName && m.GetBaseDefinition().DeclaringType.IsSubclassOf(typeof(Hub)) &&
                                     string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Count);
            if (method == null)
            {
                answer["E"] = $"The hub method '{hubName}.{methodName}' with {args.Count} arguments could not be resolved.";
                return answer;
            }

            try
            {
                var parameters = method.GetParameters().Select((parameter, i) => args[i].ToObject(parameter.ParameterType, ConnectionManager.Serializer)).ToArray();
                var result = method.Invoke(CreateHub(hubType, caller), parameters);
                if (result is Task task)
                {
                    await task.ConfigureAwait(false);
                    result = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty(nameof(Task<object>.Result)).GetValue(task) : null;
                }

                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                {
                    answer["R"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, ConnectionManager.Serializer);
                }
            }
            catch (Exception)
            {
                // The exception's message is never sent; the SignalR server adds it when the hub
                // configuration enables detailed errors.
                answer["E"] = $"There was an error calling the hub method '{hubName}.{methodName}'.";
            }

            return answer;
        }

        private async Task RaiseAsync(IEnumerable<string> hubNames, HubCallerContext caller, Func<Hub, Task> raise)
        {
            foreach (var hubName in hubNames)
            {
                await raise(CreateHub(HubTypes.Value[hubName], caller)).ConfigureAwait(false);
            }
        }

        private Hub CreateHub(Type hubType, HubCallerContext caller)
        {
            var hub = (Hub)(_resolver.GetService(hubType) ?? Activator.CreateInstance(hubType));
            hub.Context = caller;
            hub.Clients = new HubConnectionContext(_connections, hubType.Name, caller.ConnectionId);
            return hub;
        }

        /// <summary>The hub names of the connection data ([{"Name": hub}, ...]) as the hub classes are named.</summary>
        private static bool TryGetHubs(string connectionData, out IList<string> hubs, out string error)
        {
            hubs = new List<string>();
            error = null;
            foreach (var name in string.IsNullOrEmpty(connectionData) ? new string[0] : JArray.Parse(connectionData).Select(hub => hub.Value<string>("Name")))
            {
                if (!HubTypes.Value.TryGetValue(name ?? string.Empty, out var hubType))
                {
                    error = $"The hub '{name}' could not be resolved.";
                    return false;
                }

                hubs.Add(hubType.Name);
            }

            return true;
        }

        private static Dictionary<string, Type> FindHubTypes()
        {
            var hubTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in types.Where(type => type.IsPublic && !type.IsAbstract && type.IsSubclassOf(typeof(Hub)) && !hubTypes.ContainsKey(type.Name)))
                {
                    hubTypes[type.Name] = type;
                }
            }

            return hubTypes;
        }

        /// <summary>A query string or form body (name=value&amp;...).</summary>
        private static NameValueCollection ParseForm(string text)
        {
            var values = new NameValueCollection();
            foreach (var pair in (text ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                string Decode(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));
                values.Add(Decode(separator < 0 ? pair : pair.Substring(0, separator)), separator < 0 ? string.Empty : Decode(pair.Substring(separator + 1)));
            }

            return values;
        }

        private static Task WriteJsonAsync(IOwinResponse response, JToken json)
        {
            return WriteAsync(response, 200, "application/json; charset=UTF-8", json.ToString(Formatting.None));
        }

        private static Task WriteTextAsync(IOwinResponse response, int statusCode, string text)
        {
            return WriteAsync(response, statusCode, "text/plain; charset=UTF-8", text);
        }

        private static Task WriteAsync(IOwinResponse response, int statusCode, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = statusCode;
            response.ContentType = contentType;
            response.ContentLength = bytes.Length;
            return response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        private sealed class Request : IRequest
        {
            public Request(IOwinRequest request)
            {
                Headers = new NameValueCollection();
                foreach (var header in request.Headers)
                {
                    foreach (var value in header.Value)
                    {
                        Headers.Add(header.Key, value);
                    }
                }

                QueryString = ParseForm(request.QueryString);
                User = request.User;
                Environment = request.Environment;
            }

            public NameValueCollection Headers { get; }

            public NameValueCollection QueryString { get; }

            public IPrincipal User { get; }

            public IDictionary<string, object> Environment { get; }
        }
    }
}
