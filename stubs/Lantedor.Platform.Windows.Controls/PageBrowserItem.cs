// Stand-in for the host's Lantedor.Platform.Windows.Controls.PageBrowserItem; the host is not shipped.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A browser item whose children are read one page at a time.
    /// </summary>
    public partial class PageBrowserItem : BrowserItem
    {
        public PageBrowserItem(IWorkspace workspace, IEntityBrowserPresenter presenter, IBOEntity boEntity)
            : base(workspace, presenter, boEntity)
        {
        }

        /// <summary>
        /// The ids of the current page's children.
        /// </summary>
        protected virtual Task<HashSet<System.Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            return Task.FromResult(new HashSet<System.Guid>());
        }
    }
}
