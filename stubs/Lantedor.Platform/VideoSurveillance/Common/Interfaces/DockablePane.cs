// Stand-in for the host's Lantedor.VideoSurveillance.Common.Interfaces.DockablePane; the host is not shipped.
namespace Lantedor.VideoSurveillance.Common.Interfaces
{
    public class DockablePane
    {
        public bool IsPinned { get; set; }
    }
}
