// Stand-in for the host's Lantedor.Mapping.Interface.IEsriConfigurer; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Configures an Esri map server.
    /// </summary>
    public interface IEsriConfigurer
    {
        string Name { get; set; }

        bool UseWebTokenAuthentication { get; set; }

        bool IsInDesignMode { get; set; }

        void Initialize(string serverUrl, string username, string password, bool useTokenAuthentication);
    }
}
