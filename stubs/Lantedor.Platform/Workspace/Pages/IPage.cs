// Stand-in for the host's Lantedor.Workspace.Pages.IPage; the host is not shipped.
namespace Lantedor.Workspace.Pages
{
    /// <summary>
    /// A page (task) open in the workspace.
    /// </summary>
    public interface IPage
    {
        bool IsActive { get; }
    }
}
