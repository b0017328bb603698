// Stand-in for the host's Lantedor.Mapping.Interface.IMapPanningSupport; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A map engine that pans.
    /// </summary>
    public interface IMapPanningSupport
    {
        void StartPanning();

        void EndPanning();
    }
}
