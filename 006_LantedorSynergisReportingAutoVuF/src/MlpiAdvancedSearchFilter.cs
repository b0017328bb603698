using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Windows.Data.Criterias;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for MlpiAdvancedSearchFilter
    /// </summary>
    public partial class MlpiAdvancedSearchFilter : FilterBase
    {
        #region Dependency properties

        /// <summary>
        /// The callback runs only when the value changes, so without a toggle Value stays as it was
        /// set in InitializeValue.
        /// </summary>
        public static readonly DependencyProperty QueryManuallyRemovedOnlyProperty =
            DependencyProperty.Register("QueryManuallyRemovedOnly", typeof(bool), typeof(MlpiAdvancedSearchFilter),
            new PropertyMetadata(false, OnPropertyCheckValuesChanged));

        /// <summary>
        /// Gets or sets a value determining whether only manually removed plates should be queried
        /// </summary>
        public bool QueryManuallyRemovedOnly
        {
            get => (bool)GetValue(QueryManuallyRemovedOnlyProperty);
            set => SetValue(QueryManuallyRemovedOnlyProperty, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiAdvancedSearchFilter"/> filter class.
        /// </summary>
        public MlpiAdvancedSearchFilter()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Initializes the state of the filter based on its current value
        /// </summary>
        protected override void InitializeValue()
        {
            if (Value is MlpiAdvancedSearchCriteria criterion)
            {
                QueryManuallyRemovedOnly = criterion.QueryManuallyRemovedOnly;
            }

            // The state is always valid, since both checkbox values form a usable criterion.
            IsStateValid = true;
        }

        private void OnCheckValuesChanged()
        {
            // Each toggle publishes a new criteria instance instead of changing the one received
            // in InitializeValue.
            Value = new MlpiAdvancedSearchCriteria(QueryManuallyRemovedOnly);
            IsStateValid = true;
        }

        private static void OnPropertyCheckValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MlpiAdvancedSearchFilter filter)
            {
                filter.OnCheckValuesChanged();
            }
        }

        #endregion
    }
}
