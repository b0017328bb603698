// Stand-in for the host's Lantedor.Platform.Windows.Data.GlassWindow; the host is not shipped.
namespace Lantedor.Platform.Windows.Data
{
    public class GlassWindow
    {
    }
}
