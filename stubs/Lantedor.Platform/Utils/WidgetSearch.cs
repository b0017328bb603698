// Stand-in for the host's Lantedor.Utils.WidgetSearch; the host is not shipped.
using System;
using System.Windows.Controls;

namespace Lantedor.Utils
{
    /// <summary>
    /// The search box of the widget panel: collapsed to an icon until expanded.
    /// </summary>
    public class WidgetSearch : Control
    {
        public event EventHandler QuerySuggested;

        public event EventHandler FilterCleared;

        public event EventHandler SearchExpanded;

        public event EventHandler SearchCollapsed;

        public string Text { get; set; }

        public void ExpandSearch()
        {
        }
    }
}
