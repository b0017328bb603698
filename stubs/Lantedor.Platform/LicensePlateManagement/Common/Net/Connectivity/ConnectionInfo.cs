// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionInfo; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.Net.Connectivity
{
    /// <summary>
    /// How the client connects to a license plate reader: a scheme, its version and its settings as JSON.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo(ConnectionScheme scheme, int version, string configuration)
        {
            Scheme = scheme;
            Version = version;
            Configuration = configuration;
        }

        public ConnectionScheme Scheme { get; }

        public int Version { get; }

        public string Configuration { get; }

        public bool IsLegacy { get; set; }

        public T Deserialize<T>() => default(T);
    }
}
