// Stand-in for the host's Lantedor.Mapping.Interface.IEsriEngine; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The Esri mapping engine.
    /// </summary>
    public partial interface IEsriEngine
    {
    }
}
