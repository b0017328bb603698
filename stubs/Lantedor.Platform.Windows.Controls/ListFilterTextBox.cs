// Stand-in for the host's Lantedor.Platform.Windows.Controls.ListFilterTextBox; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The text box that filters a list by name.
    /// </summary>
    public class ListFilterTextBox : TextBox
    {
        public void ClearFilter()
        {
            Clear();
        }
    }
}
