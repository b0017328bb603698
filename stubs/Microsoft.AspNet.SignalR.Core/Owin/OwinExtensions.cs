// Stand-in for the SignalR 2 server's MapSignalR extension (the SignalR server is not served here). The
// "/signalr" endpoint and its protocol are not part of this stand-in yet: the pipeline goes on unchanged.
namespace Owin
{
    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder builder)
        {
            return builder;
        }
    }
}
