// Stand-in for the host's Lantedor.Windows.Controls.SegmentToolbar; the host is not shipped.
using System;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A row of segment buttons, one per item, with one selected.
    /// </summary>
    public class SegmentToolbar : ListBox, IDisposable
    {
        public void Dispose()
        {
            ItemsSource = null;
        }
    }
}
