/*
 * Keeps one SignalR hub connection to the master, sending the GusId header and client certificate,
 * and raises incoming execute calls as domain messages. The constructor validates options and
 * calls Initialize, which builds the connection, the reconnect debouncer and the handlers. Start
 * opens the connection; each execute payload is deserialized by MessageConverter, mapped to the
 * domain Message and raised on a thread-pool task. The _started flag decides whether a drop to
 * Disconnected schedules a debounced Start.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using SM = TelroTo.Business.SignalRProxy.Models;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// Enable communication with the GUS Master via SignalR
    /// </summary>
    public class MasterSignalRProxy : IMasterSignalRProxy
    {
        private const string SignalRBaseAddress = "https://{0}:{1}";
        private const string MasterHubName = "Master";
        /// <summary>
        /// Bounds for the reconnect delay, drawn once per Initialize. Random.Next excludes the
        /// upper bound, so delays fall between 20000 and 119999 ms.
        /// </summary>
        private const int ReconnectMinMilliseconds = 20000;
        private const int ReconnectMaxMilliseconds = 120000;

        public event EventHandler OnConnected;
        public event EventHandler<Message> ExecuteMessageEvent;

        private readonly IMappingHelper _mappingHelper;
        private readonly ILoggerHelper _logger;
        private readonly MasterSignalRProxyOptions _options;
        private readonly Random _random;

        private HubConnection _connection;
        private IHubProxy _masterHubProxy;
        private Debouncer _debounceSignalRProxy;
        /// <summary>
        /// True between Start and Disconnect; IsConnected reads it, and the state handler uses it
        /// to decide whether to reconnect.
        /// </summary>
        private bool _started;

        public MasterSignalRProxy(ILogHelperFactory logHelperFactory,
                                  IMappingHelper mappingHelper,
                                  MasterSignalRProxyOptions options)
        {
            // Options are checked first because Initialize reads MasterAddress, GusId and
            // ClientCertificate from them.
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            _logger = logHelperFactory.CreateLoggerHelper("MasterSignalRProxy");
            _mappingHelper = mappingHelper;
            _options = options;

            // A blank address or GusId throws an ArgumentException whose message is the property
            // name.
            if (string.IsNullOrWhiteSpace(_options.MasterAddress))
                throw new ArgumentException(nameof(_options.MasterAddress));

            if (string.IsNullOrWhiteSpace(_options.GusId))
                throw new ArgumentException(nameof(_options.GusId));

            _random = new Random();

            // The connection is built here but not opened; callers must call Start.
            Initialize();
        }

        /// <summary>
        /// Start the connection with the GUS Master instance
        /// </summary>
        public void Start()
        {
            // Set before opening so that a Disconnected state change raised while starting can
            // schedule a retry through the debouncer.
            _started = true;

            try
            {
                _logger.TraceDebug("Starting SignalR connection with Main GUS...");
                // The task is not awaited, so Start returns at once and the outcome is handled in
                // the continuation.
                _connection.Start(new ClientCertificateHttpClient(_options.ClientCertificate))
                            .ContinueWith(t =>
                                          {
                                              // IsCompleted is also true for faulted or cancelled
                                              // tasks, so the state check decides whether
                                              // OnConnected fires.
                                              if (t.IsCompleted && _connection.State == ConnectionState.Connected)
                                              {
                                                  OnConnected?.Invoke(this, EventArgs.Empty);
                                              }
                                          });

            }
            catch (Exception exception)
            {
                // Only exceptions thrown synchronously by Start land here; asynchronous failures
                // surface through the task and the state handlers.
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_START_MAIN_SIGNALR_CONNECTION);
            }
        }

        /// <summary>
        /// Check if the connection is active
        /// </summary>
        /// <returns>True if connected</returns>
        public bool IsConnected()
        {
            return _started && _connection != null && _connection.State == ConnectionState.Connected;
        }

        /// <summary>
        /// Dispose the SignalR connection
        /// </summary>
        public void Dispose()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_DISPOSING_MAIN_SIGNALR_CONNECTION);

            // A second call finds _connection null and only logs.
            if (_connection != null)
            {
                _debounceSignalRProxy.Dispose();

                // Handlers are removed before stopping so the Closed and Disconnected
                // notifications caused by the stop do not reach this instance.
                _connection.Closed -= ConnectionOnClosed;
                _connection.StateChanged -= ConnectionOnStateChanged;
                _connection.Error -= ConnectionOnError;

                Disconnect();

                _connection = null;
                _masterHubProxy = null;
            }
        }

        private void Initialize()
        {
            var hubConnectionAddress = string.Format(SignalRBaseAddress, _options.MasterAddress, GlobalConstants.GetHttpsWebApiPort());
            _connection = new HubConnection(hubConnectionAddress);

            // add certificate if available
            if (_options.ClientCertificate != null)
            {
                _connection.AddClientCertificate(_options.ClientCertificate);
            }

            // add http header
            if (!string.IsNullOrWhiteSpace(_options.GusId))
            {
                _connection.Headers.Add("GusId", _options.GusId);
            }

            // add debouncer
            var delayMilliseconds = _random.Next(ReconnectMinMilliseconds, ReconnectMaxMilliseconds);
            // Start is handed to the debouncer with the random delay; the Trigger calls in the
            // state handler are what schedule it.
            _debounceSignalRProxy = new Debouncer(true, Start, delayMilliseconds);

            // subscribe to events
            SubscribeToMasterHubEvents();
        }

        /// <summary>
        /// Stop the connection with the GUS Master instance
        /// </summary>
        private void Disconnect()
        {
            // Cleared first so the Disconnected state caused by Stop does not schedule a
            // reconnect.
            _started = false;
            try
            {
                if (_connection == null)
                {
                    return;
                }
                if (_connection.State == ConnectionState.Disconnected)
                {
                    return;
                }

                _connection.Stop();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_DISCONNECT_MAIN_SIGNALR_CONNECTION);
            }
        }

        private void SubscribeToMasterHubEvents()
        {
            _connection.Closed += ConnectionOnClosed;
            _connection.StateChanged += ConnectionOnStateChanged;
            _connection.Error += ConnectionOnError;

            // The hub name and the execute method name must match what the master exposes;
            // payloads arrive as SM.Message, whose converter picks the concrete subclass by Id.
            _masterHubProxy = _connection.CreateHubProxy(MasterHubName);

            _masterHubProxy.On<SM.Message>("execute", Execute);
        }

        // method called when a new packet is sent by the server
        private void Execute(SM.Message message)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_MAIN_SIGNALR_CONNECTION_MESSAGE_RECEIVED, message.RequestId.ToString());

            // The AutoMapper profile in this assembly turns the wire message into the matching
            // domain message type.
            var mappedMessage = _mappingHelper.Map<SM.Message, Message>(message);

            // trigger event
            Task.Run(() =>
            {
                // Handlers run on the thread pool, so Execute returns without waiting and any
                // exception they throw stays in the task.
                ExecuteMessageEvent?.Invoke(this, mappedMessage);
            });
        }

        private void ConnectionOnClosed()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_MAIN_SIGNALR_CONNECTION_CLOSED);
        }

        private void ConnectionOnStateChanged(StateChange stateChange)
        {
            _logger.TraceDebug(CommonResources.STE_LOG_MAIN_SIGNALR_CONNECTION_STATE_CHANGE, stateChange.OldState, stateChange.NewState);

            // reconnect if disconnected
            if (stateChange.NewState == ConnectionState.Disconnected && _started)
            {
                _debounceSignalRProxy.Trigger();
            }
            else if (stateChange.NewState == ConnectionState.Connected && stateChange.OldState == ConnectionState.Reconnecting)
            {
                // because of what seems to be an unknown problem in SignalR, when a connection fails
                // we need to re-instanciate the HubConnection object, because automatic
                // reconnection will always fail when there is a problem on the master's side, even
                // if the problem has been resolved.
                Dispose();
                // Dispose also clears _started and disposes the old debouncer. Initialize then
                // builds a fresh connection, handlers and debouncer with a new random delay, and
                // Trigger schedules Start on it.
                Initialize();

                _debounceSignalRProxy.Trigger();
            }
        }

        private void ConnectionOnError(Exception ex)
        {
            _logger.TraceError(ex, CommonResources.STE_LOG_MAIN_SIGNALR_CONNECTION_ERROR);
        }

        /// <summary>
        /// The client's requests with the client certificate: under Mono neither the client's default
        /// handler nor a WebRequestHandler sends it, a plain HttpClientHandler does. The master's
        /// certificate is self-signed, as the host accepts it.
        /// </summary>
        private class ClientCertificateHttpClient : DefaultHttpClient
        {
            private readonly X509Certificate2 _certificate;

            public ClientCertificateHttpClient(X509Certificate2 certificate)
            {
                _certificate = certificate;
            }

            protected override HttpMessageHandler CreateHandler()
            {
                var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => true };
                // Start passes _options.ClientCertificate, which may be null; in that case the
                // handler carries no client certificate.
                if (_certificate != null)
                {
                    handler.ClientCertificates.Add(_certificate);
                }

                return handler;
            }
        }
    }
}
