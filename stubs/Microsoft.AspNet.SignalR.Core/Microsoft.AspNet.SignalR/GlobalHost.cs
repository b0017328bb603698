// Stand-in for the SignalR 2 server's Microsoft.AspNet.SignalR.GlobalHost and its configuration (the SignalR
// server is not served here).
using System;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
    public static class GlobalHost
    {
        public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();

        public static IConfigurationManager Configuration { get; } = new ConfigurationManager();

        /// <summary>The connections of every hub of the process, and their hub contexts.</summary>
        public static IConnectionManager ConnectionManager { get; } = new ConnectionManager();

        private sealed class ConfigurationManager : IConfigurationManager
        {
            public TimeSpan DisconnectTimeout { get; set; } = TimeSpan.FromSeconds(30);
        }
    }

    public interface IConfigurationManager
    {
        /// <summary>
        /// How long a connection may be gone before it counts as disconnected. A third of it is the keep-alive:
        /// how long a poll is held open when there is nothing to send.
        /// </summary>
        TimeSpan DisconnectTimeout { get; set; }
    }
}
