// Stand-in for the host's Lantedor.Platform.Windows.Controls.HomePage.Resources.UserHomeItem; the host is not shipped.
using System;
using Lantedor.Platform.Interfaces.Home;

namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    public partial class UserHomeItem
    {
        public Guid Id { get; set; }

        public HomeItemType HomeItemType { get; set; }
    }
}
