// Stand-in for the host's Lantedor.Workspace.Pages.ActivePageChangedEventArgs; the host is not shipped.
using System;

namespace Lantedor.Workspace.Pages
{
    /// <summary>
    /// Raised when the active page of a monitor changed.
    /// </summary>
    public class ActivePageChangedEventArgs : EventArgs
    {
    }
}
