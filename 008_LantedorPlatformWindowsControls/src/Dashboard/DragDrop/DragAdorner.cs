/*
 * Shows a non-interactive copy of a dashboard widget above the dragged element, and moves or
 * resizes that copy as the pointer moves. The constructor builds the copy and adds the adorner to
 * its layer. UpdatePosition is then called repeatedly: it sets the copy's width and height within
 * the minimum and maximum sizes and stores a new top-left offset. GetDesiredTransform turns that
 * offset into a translation each time the layer updates. Destroy takes the adorner off the layer
 * and empties it. The two offset fields carry state from one UpdatePosition call to the next.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls.Dashboard.DragDrop
{
    internal class DragAdorner : Adorner
    {
        /// <summary>
        /// The adorner adds itself to this layer in the constructor and is removed from it in
        /// Destroy; UpdatePosition asks it to re-query the transform after each change.
        /// </summary>
        private readonly AdornerLayer m_adornerLayer;
        private readonly IWidget m_widget;
        /// <summary>
        /// Current translation of the copy, applied in GetDesiredTransform; UpdatePosition also
        /// reads it as the previous left edge when resizing from the left, as it does the top
        /// offset for the top.
        /// </summary>
        private double m_leftOffset;
        private double m_topOffset;
        /// <summary>
        /// Every resize keeps the copy's width and height within these bounds.
        /// </summary>
        private Size m_minSize;
        private Size m_maxSize;
        /// <summary>
        /// The only visual child: the widget copy with the overlay stacked above it.
        /// </summary>
        private readonly Grid m_body;
        private readonly Border m_overlay;

        public DragAdorner(DashboardPanel dashboard, IWidget widget, UIElement adornedElement, AdornerLayer adornerLayer, Size minSize, Size maxSize)
            : base(adornedElement)
        {
            m_widget = widget;
            m_minSize = minSize;
            m_maxSize = maxSize;

            // Half-transparent layer over the copy that is skipped by hit testing, like the grid
            // that holds it.
            m_overlay = new Border
            {
                Background = Brushes.Transparent,
                IsHitTestVisible = false,
                Opacity = 0.5,
                Margin = new Thickness(1.0)
            };

            m_body = new Grid { IsHitTestVisible = false };

            // Create a copy of the widget we are dragging
            var tmp = dashboard.GetOrCreateWidgetView(widget, true);
            // Added after the copy, so the overlay is drawn above it; the dashboard is used only
            // here and is not stored.
            m_body.Children.Add(tmp);
            m_body.Children.Add(m_overlay);

            m_adornerLayer = adornerLayer;
            // The adorner appears as soon as it is constructed, so callers must call Destroy to
            // take it off the layer.
            m_adornerLayer.Add(this);
        }

        /// <summary>
        /// The size comes entirely from the body grid, so it follows the desired size of the copied
        /// widget view.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            m_body.Measure(constraint);
            return m_body.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            m_body.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// Ignores index because there is exactly one child, matching VisualChildrenCount.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return m_body;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Appends a translation by the stored offsets to the layer's transform, so moving the copy
        /// needs only an AdornerLayer.Update and no new layout.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // Apply offset changes
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(m_leftOffset, m_topOffset));
            return result;
        }

        /// <summary>
        /// Destroys the adorner.
        /// </summary>
		public void Destroy()
        {
            // Clearing the grid afterwards detaches the widget view from it, since a WPF element
            // can have only one visual parent.
            m_adornerLayer.Remove(this);
            m_body.Children.Clear();
        }

        /// <summary>
        /// Updates the position.
        /// </summary>
        /// <param name="dashboard">The dashboard.</param>
        /// <param name="pos">The position.</param>
        /// <param name="size">The size.</param>
        /// <param name="data">The data.</param>
        /// <param name="scrollViewer">The scroll viewer.</param>
		public Point UpdatePosition(DashboardPanel dashboard, Point pos, Size size, DragData data, ScrollViewer scrollViewer)
        {
            // Without drag data nothing changes and the pointer position is returned as is.
            if (data == null) return pos;

            // Update the size
            var updater = dashboard.GetOrCreateWidgetView(m_widget, true) as WidgetContainer;
            var return_p = new Point(pos.X, pos.Y);
            // Starts from the recorded top-left and is shifted by the scroll offsets below.
            var real_p = data.TopLeft;

            // Scroll offset
            if (scrollViewer != null)
            {
                real_p.X += scrollViewer.HorizontalOffset;
                real_p.Y += scrollViewer.VerticalOffset;
            }

            // A move only follows the pointer, without resizing
            if (data.Strategy == Synergis.Common.Enumerations.DragStrategy.Move)
            {
                // Example: a pointer at (250, 180) with Offset (50, 30) puts the top-left at (200,
                // 150); scroll offsets play no part here and return_p stays the pointer.
                real_p = new Point(pos.X - data.Offset.X, pos.Y - data.Offset.Y);
            }
            else
            {
                // LEFT ACTIONS
                if (DragStrategyHelper.IsLeft(data.Strategy))
                {
                    // Resizes only when the pointer is left of the previous left edge plus the
                    // minimum width. The new width grows by how far the pointer moved left: width
                    // 200, previous left 100 and pointer at 50 give 250.
                    if (pos.X < m_leftOffset + m_minSize.Width)
                    {
                        var new_size = size.Width + m_leftOffset - pos.X;
                        // Within (0, max], a width below the minimum is pinned to the minimum and
                        // the left edge is placed so that left plus width ends InitialColSpan
                        // cells past the start point; otherwise the left edge follows the pointer.
                        if (new_size > 0 && new_size <= m_maxSize.Width)
                        {
                            if (new_size < m_minSize.Width)
                            {
                                updater.Width = m_minSize.Width;
                                // Example: 3 columns of 100 with a minimum of 100 add 200, so the
                                // copy ends 300 past the start point; return_p reports this
                                // shifted edge instead of the pointer.
                                real_p.X += data.InitialColSpan * DashboardPanel.CellSize.Width - m_minSize.Width;
                                return_p.X = real_p.X;
                            }
                            else
                            {
                                updater.Width = new_size;
                                real_p.X = pos.X;
                            }
                        }
                        else
                        {
                            // A zero, negative or over-maximum width pins the copy at the maximum
                            // width, anchored to the same initial column span.
                            updater.Width = m_maxSize.Width;
                            real_p.X += data.InitialColSpan * DashboardPanel.CellSize.Width - m_maxSize.Width;
                            return_p.X = real_p.X;
                        }
                    }
                    else
                    {
                        // With the pointer right of that point, the copy is pinned at the minimum
                        // width only when there is no horizontal scroll and the previous left
                        // offset is positive; otherwise the left edge stays at the start point.
                        if (scrollViewer == null || scrollViewer.HorizontalOffset <= 0)
                        {
                            if (m_leftOffset > 0 && pos.X >= m_leftOffset + m_minSize.Width)
                            {
                                real_p.X += data.InitialColSpan * DashboardPanel.CellSize.Width - m_minSize.Width;
                                return_p.X = real_p.X;
                            }
                        }
                    }
                }

                // RIGHT ACTIONS
                if (DragStrategyHelper.IsRight(data.Strategy))
                {
                    // The width is the pointer's distance from the left edge as updated above,
                    // clamped to the minimum and maximum; the left edge itself does not move.
                    if (pos.X >= real_p.X + m_minSize.Width && pos.X <= real_p.X + m_maxSize.Width)
                    {
                        updater.Width = pos.X - real_p.X;
                    }
                    else if (pos.X < real_p.X + m_minSize.Width)
                    {
                        updater.Width = m_minSize.Width;
                    }
                    else if (pos.X > real_p.X + m_maxSize.Width)
                    {
                        updater.Width = m_maxSize.Width;
                    }
                }

                // UP ACTIONS
                if (DragStrategyHelper.IsUp(data.Strategy))
                {
                    // Mirrors the left case on the vertical axis, using heights, the previous top
                    // offset and InitialRowSpan.
                    if (pos.Y < m_topOffset + m_minSize.Height)
                    {
                        var new_size = size.Height + m_topOffset - pos.Y;
                        if (new_size > 0 && new_size <= m_maxSize.Height)
                        {
                            if (new_size < m_minSize.Height)
                            {
                                updater.Height = m_minSize.Height;
                                real_p.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - m_minSize.Height;
                                return_p.Y = real_p.Y;
                            }
                            else
                            {
                                updater.Height = new_size;
                                real_p.Y = pos.Y;
                            }
                        }
                        else
                        {
                            updater.Height = m_maxSize.Height;
                            real_p.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - m_maxSize.Height;
                            return_p.Y = real_p.Y;
                        }
                    }
                    else
                    {
                        if (scrollViewer == null || scrollViewer.VerticalOffset <= 0)
                        {
                            if (m_topOffset > 0 && pos.Y >= m_topOffset + m_minSize.Height)
                            {
                                real_p.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - m_minSize.Height;
                                return_p.Y = real_p.Y;
                            }
                        }
                    }
                }

                // DOWN ACTIONS
                if (DragStrategyHelper.IsDown(data.Strategy))
                {
                    // The range check compares the pointer with the previous top offset, while the
                    // height inside the range is measured from real_p.Y; outside the range the
                    // height is pinned to the minimum or maximum.
                    if (pos.Y >= m_topOffset + m_minSize.Height && pos.Y <= m_topOffset + m_maxSize.Height)
                    {
                        updater.Height = pos.Y - real_p.Y;
                    }
                    else if (pos.Y < m_topOffset + m_minSize.Height)
                    {
                        updater.Height = m_minSize.Height;
                    }
                    else if (pos.Y > m_topOffset + m_maxSize.Height)
                    {
                        updater.Height = m_maxSize.Height;
                    }
                }
            }

            // These become the translation that GetDesiredTransform applies and the previous edges
            // for the next call; Update makes the layer ask for the transform again.
            m_leftOffset = real_p.X;
            m_topOffset = real_p.Y;
            if (m_adornerLayer != null) m_adornerLayer.Update(AdornedElement);

            // The pointer, except for any coordinate replaced by an edge that a minimum or maximum
            // clamp shifted.
            return return_p;
        }

        public void ValidateDrag(bool isvalid)
        {
        }
    }
}
