// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.CanvasMode; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CanvasMode
    {
        Maps,
        Draw
    }
}
