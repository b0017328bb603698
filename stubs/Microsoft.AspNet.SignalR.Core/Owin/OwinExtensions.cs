// Stand-in for the SignalR 2 server's MapSignalR extension (the SignalR server is not served here): the hubs'
// endpoint "/signalr", with the dependency resolver that GlobalHost has at that moment.
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace Owin
{
    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder builder)
        {
            return builder.Use(typeof(HubDispatcher), GlobalHost.DependencyResolver, GlobalHost.ConnectionManager);
        }
    }
}
