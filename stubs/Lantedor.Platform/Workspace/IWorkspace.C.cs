// Stand-in for the host's Lantedor.Workspace.IWorkspace; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Workspace.Monitors;

namespace Lantedor.Workspace
{
    public partial interface IWorkspace
    {
        new IEnumerable<IMonitor> Monitors { get; }
    }
}
