/*
 * Hosts the master web API in this process on OWIN over HTTPS and drives it from two kinds of
 * client. One is SignalR clients that run in separate application domains; the other is plain
 * HttpClient requests. The constructor builds a temp folder, two generated certificates, a mocked
 * web proxy and a Unity container holding one SlaveConnections. It then binds the server
 * certificate to the port and starts the app through WebApiHost's non-public Configuration method.
 * The tests read sessions from, and send messages through, the same SlaveConnections object the
 * hub writes to. Dispose stops the server and host, removes both certificates from the
 * LocalMachine My store and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Net.Http;
using Microsoft.Owin.Hosting;
using Moq;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.WebApi;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.SignalR;
using Unity;
using Xunit;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using SM = TelroTo.Business.SignalRProxy.Models;

namespace UpdateService.Tests
{
    /// <summary>
    /// The master's side of its slaves, on the OWIN host as WebApiHost sets it up, over HTTPS on a free
    /// 127.0.0.1 port: a slave's MasterSignalRProxy (the real SignalR 2.4.2 client) on the Master hub, and
    /// the client certificate authentication of the slave routes.
    /// </summary>
    [Collection(WebApiHostCollection)]
    public class MasterHubTests : IDisposable
    {
        /// <summary>The tests that start WebApiHost in this process, which sets SignalR's GlobalHost, run one at a time.</summary>
        public const string WebApiHostCollection = "WebApiHost";

        /// <summary>
        /// A fresh GUID per instance keeps each test's folder, and the logs written in it, apart
        /// from other runs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MasterHubTests-" + Guid.NewGuid());
        private readonly int _port = UpdateServiceTests.FreePort();
        /// <summary>
        /// A random GUS id, so a session found under it can only come from this test's connections.
        /// </summary>
        private readonly string _gusId = Guid.NewGuid().ToString();
        /// <summary>
        /// This certificate is bound to the listening port as the server's own.
        /// </summary>
        private readonly X509Certificate2 _serverCertificate = GusCertificateHelper.GenerateGusCertificate(true);
        /// <summary>
        /// This certificate is the one the slave presents, and the only one the Authenticate mock
        /// accepts.
        /// </summary>
        private readonly X509Certificate2 _clientCertificate = GusCertificateHelper.GenerateGusCertificate(true);
        /// <summary>
        /// This one instance is registered under both its class and ISlaveConnections. The hub and
        /// the tests therefore see the same sessions whichever type the host resolves.
        /// </summary>
        private readonly SlaveConnections _slaves = new SlaveConnections();
        private readonly WebApiHost _host;
        private readonly IDisposable _server;

        public MasterHubTests()
        {
            Directory.CreateDirectory(_folder);
            var webProxy = new Mock<IWebProxy>();
            webProxy.Setup(p => p.GetFirstCheckWaitTime()).Returns(3600);
            webProxy.Setup(p => p.GetFirstEnrollWaitTime()).Returns(3600);
            webProxy.Setup(p => p.GetDownloadFolder()).Returns(_folder);
            // Only the slave's certificate with its GUS id authenticates.
            webProxy.Setup(p => p.Authenticate(It.Is<ClientCertificateAuthenticationRequest>(r => r.GusId == _gusId && r.Certificate.Thumbprint == _clientCertificate.Thumbprint)))
                    .Returns(new ClaimsIdentity(new[] { new Claim(SlavePrivilegeAuthorization.GusIdClaimType, _gusId) }, "ClientCertificate"));
            // The container holds only what the host is expected to resolve here: the log factory
            // and the slave connections.
            var container = new UnityContainer();
            container.RegisterInstance<ILogHelperFactory>(new LogHelperFactory(Path.Combine(_folder, "Logs")));
            container.RegisterInstance(_slaves);
            container.RegisterInstance<ISlaveConnections>(_slaves);
            _host = new WebApiHost(container, Mapping.Helper, webProxy.Object, Mock.Of<IMediator>());

            SslHelper.BindCertificate("0.0.0.0", _port, _serverCertificate.GetCertHash(), StoreName.My);
            var options = new StartOptions();
            options.Urls.Add($"https://127.0.0.1:{_port}/");
            // Configuration is found by reflection because it is non-public. This way the test
            // runs the host's own pipeline. If the method is renamed, GetMethod returns null and
            // the Invoke below throws.
            var configuration = typeof(WebApiHost).GetMethod("Configuration", BindingFlags.Instance | BindingFlags.NonPublic);
            _server = WebApp.Start(options, app => configuration.Invoke(_host, new object[] { app }));
        }

        public void Dispose()
        {
            // The listener stops before the host it dispatches into is disposed.
            _server.Dispose();
            _host.Dispose();
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                // ReadWrite is needed to remove entries. Each certificate is removed separately
                // because both were generated by this instance.
                store.Open(OpenFlags.ReadWrite);
                store.Remove(_serverCertificate);
                store.Remove(_clientCertificate);
            }

            // The delete is recursive, so it also removes the log folders written by the host and
            // by the slave domains.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The slave's execute messages reach it; a connection without its certificate that names its
        /// GUS id (in a domain of its own, so that it shares none of the slave's connections) takes
        /// neither its session nor its messages, nor gets one once the slave is gone.
        /// </summary>
        [Fact]
        public void SlaveProxyConnectsToTheMasterHubAndReceivesExecuteMessages()
        {
            // The port goes into an app config file, which each new domain reads as its own
            // configuration through AppDomainSetup.ConfigurationFile.
            var settings = Path.Combine(_folder, "slave.config");
            File.WriteAllText(settings, $@"<configuration><appSettings><add key=""HttpsWebApiPort"" value=""{_port}"" /></appSettings></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = settings };
            // Each domain has its own statics, such as the ServicePointManager callback and
            // SignalR client state. Two clients can therefore hold independent connections under
            // the same GUS id.
            var domain = AppDomain.CreateDomain("Slave", null, setup);
            var otherDomain = AppDomain.CreateDomain("Other", null, setup);
            try
            {
                // The session is authenticated only because the Authenticate mock matched both
                // this certificate's thumbprint and the GUS id.
                var slave = Connect(domain, _clientCertificate.Thumbprint);
                var session = _slaves.GetSession(_gusId);
                Assert.True(session.IsAuthenticated);
                Connect(otherDomain, string.Empty);
                // The connection without a certificate leaves the slave's session in place: the
                // same instance is still registered under the GUS id.
                Assert.Same(session, _slaves.GetSession(_gusId));

                var requestId = Guid.NewGuid();
                // The proxy's handler reports the message's type name and request id. A fresh
                // requestId therefore ties the received text to this exact send.
                var message = new SM.EnrollmentStateMessage { Id = new Guid("D5990773-8A1D-4554-9DB4-5FC5A5F5EA68"), RequestId = requestId, EnrollmentState = SM.SlaveEnrollmentState.Approved };
                // Execute returns true when the message was handed to a connected session.
                Assert.True(_slaves.Execute(_gusId, message));
                Assert.Equal($"EnrollmentStateMessage {requestId}", slave.WaitMessage());

                // Disposing the proxy disconnects it; the session is then dropped and Execute
                // reports no delivery.
                slave.Stop();
                Assert.Null(_slaves.GetSession(_gusId));
                Assert.False(_slaves.Execute(_gusId, message));
                // A new unauthenticated connection under the GUS id gets a session that is not
                // authenticated, and still no execute messages.
                Connect(otherDomain, string.Empty);
                Assert.False(_slaves.GetSession(_gusId).IsAuthenticated);
                Assert.False(_slaves.Execute(_gusId, message));
            }
            finally
            {
                // The domains are unloaded even when an assert fails, which ends every proxy still
                // running inside them.
                AppDomain.Unload(domain);
                AppDomain.Unload(otherDomain);
            }
        }

        [Fact]
        public async Task SlaveRouteAuthenticatesTheClientCertificateAndRefusesARequestWithout()
        {
            // The same route answers 200 with the slave's certificate and 401 with none, so
            // authentication is decided by the certificate.
            Assert.Equal(HttpStatusCode.OK, (await PostSlaveStateAsync(_clientCertificate)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await PostSlaveStateAsync(null)).StatusCode);
        }

        /// <summary>
        /// A slave's MasterSignalRProxy in that domain, connected with the certificate of that
        /// thumbprint (none when empty) and the slave's GUS id.
        /// </summary>
        private Slave Connect(AppDomain domain, string certificateThumbprint)
        {
            // Slave derives from MarshalByRefObject, so this returns a proxy and every call on it
            // runs inside that domain.
            var slave = (Slave)domain.CreateInstanceAndUnwrap(typeof(Slave).Assembly.FullName, typeof(Slave).FullName);
            // The log folder is named after the domain's FriendlyName, so the Slave and Other
            // domains write separate logs.
            slave.Start(_gusId, certificateThumbprint, Path.Combine(_folder, domain.FriendlyName + "Logs"));
            // The test fails here if the proxy does not report connected within 30 seconds.
            Assert.True(slave.WaitConnected());
            return slave;
        }

        private async Task<HttpResponseMessage> PostSlaveStateAsync(X509Certificate2 certificate)
        {
            // Any server certificate is accepted because the master's is generated. With Manual,
            // only the certificate added below is offered.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, server, chain, errors) => true, ClientCertificateOptions = ClientCertificateOption.Manual };
            if (certificate != null)
            {
                handler.ClientCertificates.Add(certificate);
            }

            using (var client = new HttpClient(handler))
            {
                // The body is an empty JSON object. The GusId header carries the id that the
                // Authenticate mock checks alongside the certificate.
                var request = new HttpRequestMessage(HttpMethod.Post, $"https://127.0.0.1:{_port}/api/v1/Slave/State") { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
                request.Headers.Add("GusId", _gusId);
                return await client.SendAsync(request);
            }
        }

        /// <summary>
        /// 016's MasterSignalRProxy as a slave runs it, in an application domain whose settings give the
        /// master's HTTPS port.
        /// </summary>
        public sealed class Slave : MarshalByRefObject
        {
            /// <summary>
            /// Set from the proxy's OnConnected event, which may run on another thread.
            /// </summary>
            private readonly ManualResetEventSlim _connected = new ManualResetEventSlim();
            private readonly ManualResetEventSlim _received = new ManualResetEventSlim();
            private MasterSignalRProxy _proxy;
            /// <summary>
            /// Written before _received is set, so a reader that waited on the event sees the
            /// value.
            /// </summary>
            private string _message;

            public void Start(string gusId, string certificateThumbprint, string logFolder)
            {
                // As the slave's WebApiHost does: the master's certificate is self-signed.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
                // TryGetGusCertificate is asked for the thumbprint; with an empty one the options
                // are meant to carry no client certificate.
                var options = new MasterSignalRProxyOptions { MasterAddress = "127.0.0.1", GusId = gusId, ClientCertificate = GusCertificateHelper.TryGetGusCertificate(certificateThumbprint) };
                _proxy = new MasterSignalRProxy(new LogHelperFactory(logFolder), Mapping.Helper, options);
                _proxy.OnConnected += (sender, e) => _connected.Set();
                // Only the last message is kept; a second one before WaitMessage would overwrite
                // the first.
                _proxy.ExecuteMessageEvent += (sender, message) =>
                {
                    _message = message.GetType().Name + " " + message.RequestId;
                    _received.Set();
                };
                _proxy.Start();
            }

            /// <summary>
            /// Both conditions must hold: the connected event within 30 seconds, and a connection
            /// still up at the time of the check.
            /// </summary>
            public bool WaitConnected() => _connected.Wait(30000) && _proxy.IsConnected();

            /// <summary>
            /// Returns null when no message arrives within 30 seconds.
            /// </summary>
            public string WaitMessage() => _received.Wait(30000) ? _message : null;

            /// <summary>
            /// Disposing the proxy is what ends its connection to the hub.
            /// </summary>
            public void Stop() => _proxy.Dispose();
        }
    }
}
