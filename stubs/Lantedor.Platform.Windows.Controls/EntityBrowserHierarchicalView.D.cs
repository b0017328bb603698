// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserHierarchicalView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public abstract partial class EntityBrowserHierarchicalView
    {
        public void StartRefresh() => OnRefreshing();

        public void StopRefresh() => OnRefreshed();
    }
}
