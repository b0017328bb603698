// Stand-in for the host's Lantedor.Platform.Windows.Controls.PartitionData; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public partial class PartitionData
    {
    }
}
