// Stand-in for the host's Lantedor.Utils.WidgetSearch; the host is not shipped.
namespace Lantedor.Utils
{
    public partial class WidgetSearch
    {
    }
}
