// Stand-in for the SignalR 2 server's Microsoft.AspNet.SignalR.GlobalHost and its configuration (the SignalR
// server is not served here).
using System;

namespace Microsoft.AspNet.SignalR
{
    public static class GlobalHost
    {
        public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();

        public static IConfigurationManager Configuration { get; } = new ConfigurationManager();

        private sealed class ConfigurationManager : IConfigurationManager
        {
            public TimeSpan DisconnectTimeout { get; set; } = TimeSpan.FromSeconds(30);
        }
    }

    public interface IConfigurationManager
    {
        /// <summary>How long a connection may be gone before it counts as disconnected.</summary>
        TimeSpan DisconnectTimeout { get; set; }
    }
}
