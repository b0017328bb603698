namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Defines the <see cref="FiltersContainer"/> class, a container to display a collection of filters inside a <see cref="ScrollViewer"/>.
    /// </summary>
    public class FiltersContainer : ScrollViewer
    {
        #region Dependency Properties

        /// <summary>
        /// Constrain Property.
        /// </summary>
        public static readonly DependencyProperty ConstrainProperty =
            DependencyProperty.RegisterAttached(
                "Constrain",
                typeof(bool),
                typeof(FiltersContainer),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        #endregion

        #region Fields

        /// <summary>
        /// The filters container.
        /// </summary>
        private readonly CustomGrid m_grid;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the filters.
        /// </summary>
        public List<FilterBase> Filters
        {
            get
            {
                return m_filters;
            }
            set
            {
                // The grid is rebuilt from the new list. Later changes to the same list instance
                // are not picked up until Filters is assigned again.
                m_filters = value;
                m_grid.SetFilters(value);
            }
        }

        #endregion

        private List<FilterBase> m_filters = new List<FilterBase>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FiltersContainer"/> class.
        /// </summary>
        public FiltersContainer()
        {
            m_grid = new CustomGrid();
            // Uses the application-wide implicit ScrollViewer style, so Application.Current must
            // exist and contain that resource.
            Style = Application.Current.FindResource(typeof(ScrollViewer)) as Style;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // Makes the ScrollViewer hand scrolling to CustomGrid through IScrollInfo instead of
            // scrolling the content itself.
            CanContentScroll = true;
            Content = m_grid;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the DependencyProperty <see cref="ConstrainProperty"/>.
        /// </summary>
        public static bool GetConstrain(DependencyObject obj)
        {
            return (bool)obj.GetValue(ConstrainProperty);
        }

        /// <summary>
        /// Sets the DependencyProperty <see cref="ConstrainProperty"/>.
        /// </summary>
        public static void SetConstrain(DependencyObject obj, bool value)
        {
            obj.SetValue(ConstrainProperty, value);
        }
        #endregion

        #region Nested Classes
        /// <summary>
        /// Filters container.
        /// </summary>
        private sealed class CustomGrid : Panel, IScrollInfo
        {
            private const double MaxChildHeight = 200;

            #region Fields

            private Size m_extent;
            private Size m_viewport;
            private Vector m_offset;

            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets a value indicating whether can scroll horizontally.
            /// </summary>
            public bool CanHorizontallyScroll { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether can scroll vertically.
            /// </summary>
            public bool CanVerticallyScroll { get; set; }

            /// <summary>
            /// Gets the height of the extent.
            /// </summary>
            public double ExtentHeight => m_extent.Height;

            /// <summary>
            /// Gets the width of the extent.
            /// </summary>
            public double ExtentWidth => m_extent.Width;

            /// <summary>
            /// Gets the horizontal offset.
            /// </summary>
            public double HorizontalOffset => m_offset.X;

            /// <summary>
            /// Gets the vertical offset.
            /// </summary>
            public double VerticalOffset => m_offset.Y;

            /// <summary>
            /// Gets or sets the scroll owner.
            /// </summary>
            public ScrollViewer ScrollOwner { get; set; }

            /// <summary>
            /// Gets the height of the viewport.
            /// </summary>
            public double ViewportHeight => m_viewport.Height;

            /// <summary>
            /// Gets the width of the viewport.
            /// </summary>
            public double ViewportWidth => m_viewport.Width;
            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="CustomGrid"/> class.
            /// </summary>
            public CustomGrid()
            {
                Background = Brushes.Transparent;
                Focusable = true;
                VerticalAlignment = VerticalAlignment.Stretch;
                SetValue(KeyboardNavigation.IsTabStopProperty, true);
                SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Local);
            }
            #endregion

            #region Methods

            /// <summary>
            /// Makes the visible.
            /// </summary>
            /// <returns>Rectangle.</returns>
            public Rect MakeVisible(Visual visual, Rect rectangle)
            {
                return new Rect();
            }

            /// <summary>
            /// Sets the horizontal offset.
            /// </summary>
            /// <param name="offset">The offset.</param>
            public void SetHorizontalOffset(double offset)
            {
                // Clamped to [0, extent - viewport]. When the extent is smaller than the viewport,
                // the upper bound is negative and the offset becomes 0.
                offset = Math.Max(0, Math.Min(offset, ExtentWidth - ViewportWidth));

                // Avoids an arrange pass when the clamped offset does not change, for example when
                // scrolling at either end.
                if (!Equals(offset, m_offset.X))
                {
                    m_offset.X = offset;
                    InvalidateArrange();
                }
            }

            /// <summary>
            /// Sets the vertical offset.
            /// </summary>
            /// <param name="offset">The offset.</param>
            public void SetVerticalOffset(double offset)
            {
                offset = Math.Max(0, Math.Min(offset, ExtentHeight - ViewportHeight));

                if (!Equals(offset, m_offset.Y))
                {
                    m_offset.Y = offset;
                    InvalidateArrange();
                }
            }

            /// <summary>
            /// Lines the down.
            /// </summary>
            public void LineDown()
            {
                SetVerticalOffset(VerticalOffset + LineSize);
            }

            /// <summary>
            /// Lines the up.
            /// </summary>
            public void LineUp()
            {
                SetVerticalOffset(VerticalOffset - LineSize);
            }

            /// <summary>
            /// Lines the left.
            /// </summary>
            public void LineLeft()
            {
                SetHorizontalOffset(HorizontalOffset - LineSize);
            }

            /// <summary>
            /// Lines the right.
            /// </summary>
            public void LineRight()
            {
                SetHorizontalOffset(HorizontalOffset + LineSize);
            }

            private const double LineSize = 16;
            private const double WheelSize = 48;

            /// <summary>
            /// Mouses the wheel down.
            /// </summary>
            public void MouseWheelDown()
            {
                SetVerticalOffset(VerticalOffset + WheelSize);
            }

            /// <summary>
            /// Mouses the wheel up.
            /// </summary>
            public void MouseWheelUp()
            {
                SetVerticalOffset(VerticalOffset - WheelSize);
            }

            /// <summary>
            /// Mouses the wheel left.
            /// </summary>
            public void MouseWheelLeft()
            {
                SetHorizontalOffset(HorizontalOffset - WheelSize);
            }

            /// <summary>
            /// Mouses the wheel right.
            /// </summary>
            public void MouseWheelRight()
            {
                SetHorizontalOffset(HorizontalOffset + WheelSize);
            }

            /// <summary>
            /// Pages the down.
            /// </summary>
            public void PageDown()
            {
                SetVerticalOffset(VerticalOffset + ViewportHeight);
            }

            /// <summary>
            /// Pages the up.
            /// </summary>
            public void PageUp()
            {
                SetVerticalOffset(VerticalOffset - ViewportHeight);
            }

            /// <summary>
            /// Pages the Left.
            /// </summary>
            public void PageLeft()
            {
                SetHorizontalOffset(HorizontalOffset - ViewportWidth);
            }

            /// <summary>
            /// Pages the right.
            /// </summary>
            public void PageRight()
            {
                SetHorizontalOffset(HorizontalOffset + ViewportWidth);
            }

            /// <summary>
            /// Keeps the expander together with its filter. The filter's MinHeight and Constrain
            /// value drive the height limit, while the expander is what gets measured and arranged.
            /// </summary>
            private readonly List<KeyValuePair<Expander, FrameworkElement>> m_filters = new List<KeyValuePair<Expander, FrameworkElement>>();
            private void ClearFilters()
            {
                foreach (var keyPair in m_filters)
                {
                    var filterExpander = keyPair.Key;
                    // Detaches each filter from its old expander, so the same FilterBase instances
                    // can be placed in new expanders by SetFilters.
                    filterExpander.Content = null;
                    filterExpander.DataContext = null;
                }

                m_filters.Clear();

                Children.Clear();
            }

            internal void SetFilters(IEnumerable<FilterBase> filters)
            {
                ClearFilters();
                
                if (filters != null)
                {
                    foreach (var filter in filters)
                    {
                        var expander = new FilterExpander();
                        expander.Content = filter;
                        expander.DataContext = filter;
                        // Only stretchable filters are marked as shrinkable when the panel runs
                        // out of height.
                        filter.SetValue(ConstrainProperty, filter.IsStretchable);
                        m_filters.Add(new KeyValuePair<Expander, FrameworkElement>(expander, filter));
                        Children.Add(expander);
                    }
                }
            }

            /// <summary>
            /// When implemented in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class. 
            /// </summary>
            /// <param name="arrangeSize">The final area within the parent that this object should use to arrange itself and its children.</param>
            /// <returns>
            /// The actual size that is used after the element is arranged in layout.
            /// </returns>
            protected override Size ArrangeOverride(Size arrangeSize)
            {
                if (Children == null || Children.Count == 0)
                {
                    return arrangeSize;
                }

                var totalHeight = 0d;
                // Children are stacked from the scroll offset. For example, with an offset of 100
                // the first expander starts at y = -100.
                var top = -VerticalOffset;

                foreach (var keyPair in m_filters)
                {
                    var expander = keyPair.Key;
                    // Each child gets its measured size, not the panel width, so a child is as
                    // wide as it asked to be in Measure.
                    var rectangle = new Rect(0, top, expander.DesiredSize.Width, expander.DesiredSize.Height);
                    expander.Arrange(rectangle);
                    top += expander.DesiredSize.Height;
                    totalHeight += expander.DesiredSize.Height;
                }

                // The extent height is the sum of the children's heights. It is recomputed on
                // every arrange so the scrollbar follows expand and collapse changes.
                VerifyScrollData(arrangeSize, new Size(arrangeSize.Width, totalHeight));
                return arrangeSize;
            }

            /// <summary>
            /// Requests that an element measures itself.
            /// </summary>
            /// <param name="constraint">The constraint.</param>
            /// <returns>Size.</returns>
            protected override Size MeasureOverride(Size constraint)
            {
                // Without a ScrollOwner or children, the panel falls back to the default measure.
                if (ScrollOwner != null && Children.Count > 0)
                {
                    var availableHeight = constraint.Height;
                    var childAvailableSize = new Size(constraint.Width, constraint.Height);
                    var totalHeight = 0d;
                    var maxWidth = 0d;

                    foreach (var keyPair in m_filters)
                    {
                        var filter = keyPair.Key;
                        // The first pass measures with the full constraint to learn each
                        // expander's natural height.
                        filter.Measure(childAvailableSize);
                        var height = filter.DesiredSize.Height;
                        totalHeight += height;
                        maxWidth = Math.Max(maxWidth, filter.DesiredSize.Width);
                    }

                    var desiredSize = new Size(constraint.Width, totalHeight);
                    var tooLarge = totalHeight > availableHeight;

                    if (tooLarge)
                    {
                        var totalVariableChildHeight = 0d;
                        var variableChildren = new List<KeyValuePair<Expander, FrameworkElement>>();

                        foreach (var keyPair in m_filters)
                        {
                            var filter = keyPair.Key;
                            var filterContent = keyPair.Value;

                            // Only filters marked Constrain can shrink, and only if they are
                            // taller than their own minimum limit.
                            if (FiltersContainer.GetConstrain(filterContent))
                            {
                                var childHeightConstraint = GetFilterHeightConstraint(filterContent);

                                if (filter.DesiredSize.Height > childHeightConstraint)
                                {
                                    totalVariableChildHeight += filter.DesiredSize.Height;
                                    variableChildren.Add(keyPair);
                                }
                            }
                        }

                        if (variableChildren.Count > 0)
                        {
                            // Represents the height of unconstrained children.  These children will not change their size.
                            var fixedChildHeight = totalHeight - totalVariableChildHeight;

                            // Represents the height that can be allocated to variable height children.
                            var heightAvailableToChildren = availableHeight - fixedChildHeight;

                            // The height which each unconstrained child would like to have.
                            var preferredChildHeight = heightAvailableToChildren / variableChildren.Count - 1;

                            var excessHeightFromShortChildren = 0d;

                            // Iterates backwards so RemoveAt does not skip entries.
                            for (var i = variableChildren.Count - 1; i >= 0; i--)
                            {
                                var keyPair = variableChildren[i];
                                var element = keyPair.Key;

                                if (element.DesiredSize.Height <= preferredChildHeight)
                                {
                                    variableChildren.RemoveAt(i);

                                    // the child element wants less space than would be divided equally so we have "extra" height to give back to other children.
                                    excessHeightFromShortChildren += preferredChildHeight - element.DesiredSize.Height;
                                }
                            }

                            // take the leftovers space and recompute the available height per each child
                            preferredChildHeight += excessHeightFromShortChildren / variableChildren.Count;

                            var childrenSizeNeedToFit = 0d;
                            foreach (var keyPair in variableChildren)
                            {
                                var filter = keyPair.Key;
                                var filterElement = keyPair.Value;

                                // A child is never squeezed below its own limit, which is
                                // MinHeight + 46 or 200.
                                var childHeightConstraint = Math.Max(preferredChildHeight, GetFilterHeightConstraint(filterElement));
                                childrenSizeNeedToFit += filter.DesiredSize.Height - childHeightConstraint;
                                // Remeasuring at the reduced height makes DesiredSize, which
                                // ArrangeOverride uses, the shrunk height.
                                filter.Measure(new Size(filter.DesiredSize.Width, childHeightConstraint));
                            }

                            // The scroll extent shrinks by the height taken away from the
                            // constrained children.
                            desiredSize = new Size(constraint.Width, totalHeight - childrenSizeNeedToFit);
                        }
                    }

                    VerifyScrollData(constraint, new Size(constraint.Width, desiredSize.Height));
                    // Returns the viewport height rather than the content height, so the panel
                    // fills the ScrollViewer and scrolling is handled through IScrollInfo.
                    return new Size(maxWidth, m_viewport.Height);
                }

                return base.MeasureOverride(constraint);
            }

            private static double GetFilterHeightConstraint(FrameworkElement filter)
            {
                var childHeightConstraint = filter.MinHeight;
                // A MinHeight of zero means there is no per-filter limit, and the 200 px default
                // is used. Otherwise the 46 px expander header is added, for example MinHeight 100
                // gives 146.
                if (childHeightConstraint > double.Epsilon)
                {
                    childHeightConstraint += FilterExpander.AdditionalHeight;
                }
                else
                {
                    childHeightConstraint = MaxChildHeight;
                }

                return childHeightConstraint;
            }

            private void VerifyScrollData(Size viewport, Size extent)
            {
                // Under an unbounded constraint, the viewport takes the extent size so the offset
                // clamping below stays finite.
                if (double.IsInfinity(viewport.Width))
                {
                    viewport.Width = extent.Width;
                }

                if (double.IsInfinity(viewport.Height))
                {
                    viewport.Height = extent.Height;
                }

                m_extent = extent;
                m_viewport = viewport;

                // Offsets are clamped again because the extent may have shrunk, for example when a
                // filter collapses while the panel is scrolled near the bottom.
                m_offset.X = Math.Max(0, Math.Min(m_offset.X, ExtentWidth - ViewportWidth));
                m_offset.Y = Math.Max(0, Math.Min(m_offset.Y, ExtentHeight - ViewportHeight));

                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            #endregion
        }

        #endregion
    }
}
