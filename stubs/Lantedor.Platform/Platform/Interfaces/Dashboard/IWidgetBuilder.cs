// Stand-in for the host's Lantedor.Platform.Interfaces.Dashboard.IWidgetBuilder; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Dashboard
{
    public partial interface IWidgetBuilder
    {
    }
}
