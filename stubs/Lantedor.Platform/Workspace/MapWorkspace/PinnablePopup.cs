// Stand-in for the host's Lantedor.Workspace.MapWorkspace.PinnablePopup; the host is not shipped.
namespace Lantedor.Workspace.MapWorkspace
{
    public partial class PinnablePopup
    {
    }
}
