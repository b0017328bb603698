namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Defines the <see cref="FilterExpander"/> class.
    /// </summary>
    public sealed class FilterExpander : Expander
    {
        /// <summary>
        /// AdditionalHeight.
        /// </summary>
        public const double AdditionalHeight = 46d;

        /// <summary>
        /// Identifies the <see cref="HasWarnings"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty HasWarningsProperty =
            DependencyProperty.Register(
                nameof(HasWarnings),
                typeof(bool),
                typeof(FilterExpander),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsContentApplied"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsContentAppliedProperty =
            DependencyProperty.Register(
                nameof(IsContentApplied),
                typeof(bool),
                typeof(FilterExpander),
                new PropertyMetadata(false, OnPropertyIsContentAppliedChanged));

        /// <summary>
        /// Identifies the <see cref="IsContentEmpty"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsContentEmptyProperty =
            DependencyProperty.Register(
                nameof(IsContentEmpty),
                typeof(bool),
                typeof(FilterExpander),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsContentValid"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsContentValidProperty =
            DependencyProperty.Register(
                nameof(IsContentValid),
                typeof(bool),
                typeof(FilterExpander),
                new PropertyMetadata(true));

        /// <summary>
        /// Resource Dictionary.
        /// </summary>
        private static readonly ResourceDictionary s_resources;

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the header contains some filter warnings.
        /// </summary>
        public bool HasWarnings
        {
            get
            {
                return (bool)GetValue(HasWarningsProperty);
            }
            set
            {
                SetValue(HasWarningsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is applied.
        /// </summary>
        public bool IsContentApplied
        {
            get
            {
                return (bool)GetValue(IsContentAppliedProperty);
            }
            set
            {
                SetValue(IsContentAppliedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is empty.
        /// </summary>
        public bool IsContentEmpty
        {
            get
            {
                return (bool)GetValue(IsContentEmptyProperty);
            }
            set
            {
                SetValue(IsContentEmptyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is valid.
        /// </summary>
        public bool IsContentValid
        {
            get
            {
                return (bool)GetValue(IsContentValidProperty);
            }
            set
            {
                SetValue(IsContentValidProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static resources of the <see cref="FilterExpander"/> class.
        /// </summary>
        static FilterExpander()
        {
            try
            {
                // If loading fails, the exception is swallowed and s_resources stays null. The
                // instance constructor then indexes a null dictionary.
                s_resources = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Filters\\FilterExpander.generic.xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterExpander"/> class.
        /// </summary>
        public FilterExpander()
        {
            // Each instance takes its style from the shared dictionary loaded once per type.
            Style = s_resources["FilterExpander"] as Style;
        }

        #endregion

        #region Methods

        private static void OnPropertyIsContentAppliedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filterExpander = d as FilterExpander;
            // Only acts when the expander's Content is a FilterBase. Other content is ignored.
            if (filterExpander != null && filterExpander.Content is FilterBase)
            {
                var filter = (FilterBase)filterExpander.Content;
                // Empty means the filter control itself has no content set, not that its filter
                // value is empty.
                filterExpander.IsContentEmpty = !filter.HasContent;
                filter.RefreshIsExpanded();
            }
        }
        #endregion
    }
}
