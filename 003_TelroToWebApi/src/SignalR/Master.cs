/*
 * Tracks which slaves are connected to this hub: each connect and reconnect records a session in
 * the shared SlaveConnections, and each disconnect removes it. A session is recorded only when a
 * GusId header is present. It counts as authenticated, and Trusted, only when the connection's
 * principal is authenticated and carries the GUS id claim; otherwise it is AwaitingTrust.
 */
using System;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SignalR;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.SignalR
{
    /// <summary>
    /// The hub that the slaves connect to (016's MasterSignalRProxy: hub "Master", which listens for
    /// "execute"). A slave connects with its GusId header and its client certificate; the hub records
    /// its session, authenticated when the client certificate authentication gave the connection that
    /// slave's identity.
    /// </summary>
    public class Master : Hub
    {
        private const string GusIdHeader = "GusId";
        private const string ClientCertificateKey = "ssl.ClientCertificate";

        private readonly SlaveConnections _slaveConnections;

        public Master()
        {
            // SignalR creates a new hub instance for each call, so sessions are kept in the
            // resolved SlaveConnections rather than in this object.
            _slaveConnections = GlobalHost.DependencyResolver.Resolve<SlaveConnections>();
        }

        public override Task OnConnected()
        {
            RecordSession();
            return base.OnConnected();
        }

        public override Task OnReconnected()
        {
            // A reconnect is recorded again, so a session that was dropped or replaced while the
            // connection was down is restored.
            RecordSession();
            return base.OnReconnected();
        }

        public override Task OnDisconnected(bool stopCalled)
        {
            _slaveConnections.Disconnected(Context.ConnectionId);
            return base.OnDisconnected(stopCalled);
        }

        private void RecordSession()
        {
            var gusId = Context.Headers[GusIdHeader];
            if (string.IsNullOrWhiteSpace(gusId))
            {
                // Without a GusId there is no key to store the session under, so Execute can never
                // reach this connection.
                return;
            }

            var principal = Context.User as ClaimsPrincipal;
            var isAuthenticated = principal?.Identity != null && principal.Identity.IsAuthenticated &&
                                  principal.HasClaim(claim => claim.Type.Equals(SlavePrivilegeAuthorization.GusIdClaimType, StringComparison.InvariantCultureIgnoreCase));
            // When the environment holds no certificate, the session's ClientCertificate stays
            // null.
            Context.Request.Environment.TryGetValue(ClientCertificateKey, out var certificate);
            _slaveConnections.Connected(new Session
            {
                GusId = gusId,
                ConnectionId = Context.ConnectionId,
                ClientCertificate = certificate as X509Certificate2,
                IsAuthenticated = isAuthenticated,
                ConnectionStatus = isAuthenticated ? ConnectionStatus.Trusted : ConnectionStatus.AwaitingTrust
            });
        }
    }
}
