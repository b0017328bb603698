// Stand-in for the host's Lantedor.Workspace.UserControls.WrapTaskPanel; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Workspace.UserControls
{
    /// <summary>
    /// The wrap panel of the home page's task tiles.
    /// </summary>
    public class WrapTaskPanel : WrapPanel
    {
        public bool IsVirtualizing { get; set; }

        public VirtualizationMode VirtualizationMode { get; set; }
    }
}
