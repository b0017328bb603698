/*
 * A bounded, list-backed stack. Push appends at the end, and once Count reaches MaximumSize it
 * first drops the item at index 0, so the oldest entry is discarded. Pop takes from the end,
 * returning the newest entry, while Last and AllExceptLast read from the index-0 end. HistoryItem
 * snapshots a widget's position, size and z-order together with an action type.
 */
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Dashboard
{
    public class DashboardStack<T>
    {
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Defaults to int.MaxValue, so a stack built with the parameterless constructor never
        /// trims on Push.
        /// </summary>
        public int MaximumSize { get; } = int.MaxValue;

        private readonly List<T> items = new List<T>();

        public DashboardStack()
        {

        }

        public DashboardStack(int size)
        {
            MaximumSize = size;
        }


        public void Push(T item)
        {
            // With MaximumSize 3 and items A, B, C, pushing D removes A and leaves B, C, D.
            if (items.Count >= MaximumSize)
            {
                RemoveLastItem();
            }
            items.Add(item);
        }

        public T Pop()
        {
            if (items.Count > 0)
            {
                T item = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
                return item;
            }
            // An empty stack returns default(T), which is null for reference types, instead of
            // throwing.
            return default(T);
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Any()
        {
            return items.Count > 0;
        }

        /// <summary>
        /// Returns items[0], the oldest remaining entry, which is the one the next Push at full
        /// size would drop.
        /// </summary>
        public T Last()
        {
            if (Any() == false)
            {
                return default(T);
            }
            else
            {
                return items[0];
            }
        }

        public IEnumerable<T> AllExceptLast()
        {
            // Returns null rather than an empty sequence when there are zero or one items, so
            // callers must check for null.
            if (items.Count <= 1)
            {
                return null;
            }
            else
            {
                return items.Skip(1);
            }
        }

        public IEnumerable<T> Items()
        {
            return items;
        }

        private void RemoveLastItem()
        {
            if (items.Count > 0)
            {
                items.RemoveAt(0);
            }
        }
    }

    internal class HistoryItem : System.IDisposable
    {

        public ActionType Type { get; set; }

        public IWidget Widget { get; set; }

        public Size Size { get; set; }

        public Point Position { get; set; }

        public int ZIndex { get; set; }

        /// <summary>
        /// Copies position and size into new values at construction, so later moves of the widget
        /// don't change this record.
        /// </summary>
        internal HistoryItem(IWidget widget, ActionType type)
        {
            Widget = widget;
            Type = type;
            Position = new Point(widget.Position.X, widget.Position.Y);
            Size = new Size(widget.WidgetSize.Width, widget.WidgetSize.Height);
            ZIndex = widget.ZOrder;
        }

        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Exceptions from the widget's Dispose are swallowed, and Widget is nulled so a second
            // Dispose does nothing.
            if (Widget != null)
            {
                try
                {
                    Widget.Dispose();
                }
                catch (System.Exception)
                {
                }

                Widget = null;
            }
        }
    }
}
