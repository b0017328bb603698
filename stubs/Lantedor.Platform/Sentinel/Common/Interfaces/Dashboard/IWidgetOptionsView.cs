// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.IWidgetOptionsView; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IWidgetOptionsView
    {
    }
}
