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
    public class PageBrowserItem : BrowserItem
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

        /// <summary>
        /// The page shown, from 1.
        /// </summary>
        public int CurrentPage { get; protected set; } = 1;

        public int PageSize { get; set; } = 50;

        /// <summary>
        /// True when more children remain after the current page.
        /// </summary>
        public bool CanShowMore { get; protected set; }

        /// <summary>
        /// Asks for the children to be read again.
        /// </summary>
        public void RequestRefresh()
        {
        }
    }
}
