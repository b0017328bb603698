// Stand-in for the host's Lantedor.Platform.Windows.Controls.HomePage.Resources.UserHomeItem; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    public partial class UserHomeItem
    {
    }
}
