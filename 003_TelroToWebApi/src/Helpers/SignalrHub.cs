/*
 * Runs the same handling on each SignalR connect and reconnect, driven by query-string values. A
 * caller whose connection type the proxy maps to embedded web hands the proxy its master
 * identifier and API version; a caller with no connection type gets the service state and a
 * refresh-page warning sent to it alone. Either way the proxy then raises its Gus state.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using TelroTo.Common;
using TelroTo.Common.Resources;
using TelroTo.Web.Proxy;
using TelroTo.Web.Model.V1;

namespace TelroTo.WebApi.Helpers
{
    public class SignalrHub : Hub
    {
        private readonly IWebProxy _webProxy;

        public SignalrHub()
        {
            // SignalR creates hubs through this parameterless constructor, so the proxy is fetched
            // from the global dependency resolver.
            _webProxy = GlobalHost.DependencyResolver.Resolve<IWebProxy>();
        }

        public override Task OnConnected()
        {
            HandleOnConnected();
            return base.OnConnected();
        }

        public override Task OnReconnected()
        {
            HandleOnConnected();
            return base.OnReconnected();
        }

        private void HandleOnConnected()
        {
            string connectionType = Context.QueryString["connectionType"];

            if (!string.IsNullOrEmpty(connectionType))
            {
                if (_webProxy.GetSignalRConnectionType(connectionType) == SignalRConnectionType.EmbeddedWeb)
                {
                    string masterGusUniqueIdentifier = Context.QueryString["masterGusUniqueIdentifier"];
                    string masterGusApiVersion = Context.QueryString["masterGusApiVersion"];

                    _webProxy.TrySetMasterGusApiVersion(masterGusUniqueIdentifier, masterGusApiVersion);
                }
            }
            else
            {
                Clients.Caller.setServiceState(_webProxy.GetServiceState());
                Clients.Caller.addWarning("", CommonResources.SignalRRefreshPage);
            }
            _webProxy.RaiseGusState();
        }
    }
}
