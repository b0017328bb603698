// Stand-in for the host's typed field filter view (Lantedor.Platform.Windows.Controls.TypedFields); the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.TypedFields
{
    /// <summary>
    /// The view of a typed field filter, with the menu that adds fields.
    /// </summary>
    public class TypedFieldFilter
    {
        private readonly ContextMenu m_contextMenu = new ContextMenu();

        public bool CanAddFilter { get; set; } = true;

        public ContextMenu GetContextMenu() => m_contextMenu;
    }
}
