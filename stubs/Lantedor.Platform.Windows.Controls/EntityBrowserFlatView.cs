// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserFlatView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The entity browser view that lists the entities without their hierarchy.
    /// </summary>
    public class EntityBrowserFlatView : EntityBrowserVirtualView
    {
    }
}
