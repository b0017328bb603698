// Stand-in for the host's Lantedor.Mapping.Interface.IEsriConfigurer; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Configures an Esri map server.
    /// </summary>
    public partial interface IEsriConfigurer
    {
    }
}
