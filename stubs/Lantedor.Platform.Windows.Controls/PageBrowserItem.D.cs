// Stand-in for the host's Lantedor.Platform.Windows.Controls.PageBrowserItem; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public partial class PageBrowserItem
    {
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
