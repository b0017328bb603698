// Stand-in for the host's Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks.UserHomeItem; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    /// <summary>
    /// The tile of a saved task (or task folder) in the home page.
    /// </summary>
    public class UserHomeItem : UserControl
    {
    }
}
