// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.IWidget; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public partial interface IWidget
    {
    }
}
