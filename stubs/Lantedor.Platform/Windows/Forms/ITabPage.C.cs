// Stand-in for the host's Lantedor.Windows.Forms.ITabPage; the host is not shipped.
using System;

namespace Lantedor.Windows.Forms
{
    public partial interface ITabPage : IDisposable
    {
        /// <summary>
        /// False when the page's tab is hidden.
        /// </summary>
        bool IsTabVisible { get; }
    }
}
