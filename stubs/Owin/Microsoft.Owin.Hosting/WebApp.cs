// Stand-in for Microsoft.Owin.Hosting.WebApp (the OWIN libraries are not served here): starts the OWIN
// pipeline that the startup builds on an HttpListener listening on every URL of the options.
using System;
using System.Net;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Creates the listener with the prefixes, runs <paramref name="startup"/> (which finds the listener in
        /// IAppBuilder.Properties under typeof(HttpListener).FullName and may change it, or set up the HTTPS
        /// certificate of a port, before it starts), then starts listening. Dispose the result to stop.
        /// </summary>
        public static IDisposable Start(StartOptions options, Action<IAppBuilder> startup)
        {
            var listener = new HttpListener();
            foreach (var url in options.Urls)
            {
                listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            }

            if (options.Urls.Count == 0 && options.Port.HasValue)
            {
                listener.Prefixes.Add($"http://+:{options.Port}/");
            }

            var builder = new AppBuilder();
            builder.Properties[typeof(HttpListener).FullName] = listener;
            startup(builder);

            var server = new ListenerServer(listener, builder.Build());
            server.Start();
            return server;
        }
    }
}
