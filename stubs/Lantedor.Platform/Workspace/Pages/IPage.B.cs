// Stand-in for the host's Lantedor.Workspace.Pages.IPage; the host is not shipped.
namespace Lantedor.Workspace.Pages
{
    public partial interface IPage
    {
        bool IsActive { get; }
    }
}
