// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserWorkstationAccessRightsView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The access rights view of a workstation: the partitions the workstation may use.
    /// </summary>
    public class EntityBrowserWorkstationAccessRightsView : EntityBrowserAccessRightsView
    {
    }
}
