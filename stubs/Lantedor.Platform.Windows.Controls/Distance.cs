// Stand-in for the host's Lantedor.Platform.Windows.Controls.Distance; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public partial struct Distance
    {
    }
}
