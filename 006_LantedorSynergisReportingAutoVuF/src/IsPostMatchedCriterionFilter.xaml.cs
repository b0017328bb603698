using Lantedor.Platform.Windows.Controls.Filters;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for IsPostMatchedCriterionFilter.xaml
    /// </summary>
    public partial class IsPostMatchedCriterionFilter : FilterBase
    {
        #region Dependency properties

        /// <summary>
        /// Registering with a default of false means the change callback fires only when the value
        /// actually changes, so setting false on a fresh filter raises no value change.
        /// </summary>
        public static readonly DependencyProperty IsPostMatchedProperty =
            DependencyProperty.Register("IsPostMatched", typeof(bool), typeof(IsPostMatchedCriterionFilter),
            new PropertyMetadata(false, OnPropertyIsPostMatchedChanged));

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets if the records should be filtered by IsPostMatched field
        /// </summary>
        public bool IsPostMatched
        {
            get => (bool)GetValue(IsPostMatchedProperty);
            set => SetValue(IsPostMatchedProperty, value);
        }
        #endregion

        #region Attributs
        private BooleanCriteria m_criterion;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IsPostMatchedCriterionFilter"/> class.
        /// </summary>
        public IsPostMatchedCriterionFilter()
        {
            InitializeComponent();
            // The filter starts with a false criterion so that RefreshValue always has a non-null
            // value to publish before any state has been loaded.
            m_criterion = new BooleanCriteria(false);
        }

        #endregion

        #region Private methods

        private static void OnPropertyIsPostMatchedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as IsPostMatchedCriterionFilter)?.OnIsPostMatchedChanged();
        }

        /// <summary>
        /// Is called when the IsPostMatched property is changed
        /// </summary>
        protected void OnIsPostMatchedChanged()
        {
            // The criterion object is updated in place rather than replaced, so a criterion
            // adopted in InitializeValue receives the checkbox change too.
            m_criterion.Value = IsPostMatched;
            OnValueChanged();
        }

        /// <summary>
        /// Resets the status of the filter
        /// </summary>
        public override void Reset()
        {
            IsPostMatched = false;
        }

        /// <summary>
        /// Initializes the state of the filter based on its current value
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is BooleanCriteria state)
            {
                // The incoming criterion is adopted by reference, and later toggles then change
                // that same instance.
                m_criterion = state;
                IsPostMatched = m_criterion.Value;
            }

            // This runs even when Value is not a BooleanCriteria, so validation still happens when
            // the value is null or of another type.
            ValidateState();
        }

        /// <summary>
        /// Updates the current value based on the state of the filter
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            Value = m_criterion;
        }
        #endregion
    }
}
