// Stand-in for the host's Lantedor.Platform.Common.Interfaces.HomePage.PageRemovedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Workspace.Pages;

namespace Lantedor.Platform.Common.Interfaces.HomePage
{
    public class PageRemovedEventArgs
    {
        public IList<IPage> Pages { get; } = new List<IPage>();
    }
}
