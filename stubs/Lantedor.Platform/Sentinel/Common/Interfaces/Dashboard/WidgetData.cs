// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.WidgetData; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public partial class WidgetData
    {
    }
}
