// Stand-in for the host's Lantedor.Windows.Forms.ITabPage; the host is not shipped.
using System;

namespace Lantedor.Windows.Forms
{
    /// <summary>
    /// A page of a tab control.
    /// </summary>
    public interface ITabPage : IDisposable
    {
        Guid Identifier { get; }

        bool IsActive { get; set; }

        /// <summary>
        /// False when the page's tab is hidden.
        /// </summary>
        bool IsTabVisible { get; }
    }
}
