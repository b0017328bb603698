// Stand-in for the host's Lantedor.Utils.WidgetToolbox; the host is not shipped.
namespace Lantedor.Utils
{
    public class WidgetToolbox
    {
    }
}
