// Stand-in for the host's Lantedor.Workspace.Extensions.DomainLoginInfo; the host is not shipped.
namespace Lantedor.Workspace.Extensions
{
    public class DomainLoginInfo
    {
    }
}
