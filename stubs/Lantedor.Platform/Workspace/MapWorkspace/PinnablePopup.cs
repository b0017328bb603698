// Stand-in for the host's Lantedor.Workspace.MapWorkspace.PinnablePopup; the host is not shipped.
using System;
using System.Windows.Controls;

namespace Lantedor.Workspace.MapWorkspace
{
    /// <summary>
    /// A popup that can be pinned in the dock of a monitor window.
    /// </summary>
    public class PinnablePopup : HeaderedContentControl
    {
        public Guid UniqueId { get; set; }

        public bool IsPinned { get; set; }
    }
}
