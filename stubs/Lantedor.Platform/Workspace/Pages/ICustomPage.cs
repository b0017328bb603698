// Stand-in for the host's Lantedor.Workspace.Pages.ICustomPage (a page that keeps its own data context); the host is not shipped.
namespace Lantedor.Workspace.Pages
{
    public interface ICustomPage
    {
    }
}
