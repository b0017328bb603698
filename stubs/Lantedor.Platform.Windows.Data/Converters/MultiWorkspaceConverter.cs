// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.MultiWorkspaceConverter; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Converters
{
    public class MultiWorkspaceConverter
    {
    }
}
