// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.VisualsLayer; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Timeline
{
    public partial class VisualsLayer
    {
        public void Dispose()
        {
        }
    }
}
