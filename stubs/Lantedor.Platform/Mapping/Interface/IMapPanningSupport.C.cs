// Stand-in for the host's Lantedor.Mapping.Interface.IMapPanningSupport; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial interface IMapPanningSupport
    {
        void StartPanning();

        void EndPanning();
    }
}
