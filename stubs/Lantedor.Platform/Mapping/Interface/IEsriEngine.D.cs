// Stand-in for the host's Lantedor.Mapping.Interface.IEsriEngine; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial interface IEsriEngine
    {
        void LoadDefaultMap();
    }
}
