// Stand-in for the host's Lantedor.Platform.Interfaces.IWidgetCategory; the host is not shipped.
namespace Lantedor.Platform.Interfaces
{
    public partial interface IWidgetCategory
    {
    }
}
