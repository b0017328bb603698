// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserVirtualView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public abstract partial class EntityBrowserVirtualView
    {
        /// <summary>
        /// The filter of the last refresh.
        /// </summary>
        protected EntityBrowserFilter Filter { get; private set; }
    }
}
