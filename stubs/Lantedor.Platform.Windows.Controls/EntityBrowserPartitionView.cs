// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserPartitionView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public abstract class EntityBrowserPartitionView : EntityBrowserHierarchicalView
    {
    }
}
