using Lantedor.Platform.Windows.Controls.Filters;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for IsProtectedCriterionFilter.xaml
    /// </summary>
    public partial class IsProtectedCriterionFilter : FilterBase
    {
        #region Dependency properties

        /// <summary>
        /// With a default of false, the change callback runs only on a real transition, so Reset on
        /// an already cleared filter raises no value change.
        /// </summary>
        public static readonly DependencyProperty IsProtectedProperty =
            DependencyProperty.Register("IsProtected", typeof(bool), typeof(IsProtectedCriterionFilter),
            new PropertyMetadata(false, OnPropertyIsProtectedChanged));

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets if the records should be filtered by IsProtected field
        /// </summary>
        public bool IsProtected
        {
            get => (bool)GetValue(IsProtectedProperty);
            set => SetValue(IsProtectedProperty, value);
        }
        #endregion

        #region Attributs
        private BooleanCriteria m_criterion;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IsProtectedCriterionFilter"/> class.
        /// </summary>
        public IsProtectedCriterionFilter()
        {
            InitializeComponent();
            // A false criterion exists from construction onward, so RefreshValue never publishes
            // null.
            m_criterion = new BooleanCriteria(false);
        }

        #endregion

        #region Private methods

        private static void OnPropertyIsProtectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as IsProtectedCriterionFilter)?.OnIsProtectedChanged();
        }

        /// <summary>
        /// Is called when the IsProtected property is changed
        /// </summary>
        protected void OnIsProtectedChanged()
        {
            // The shared criterion instance is mutated rather than replaced, so a criterion taken
            // from Value stays in sync with the property.
            m_criterion.Value = IsProtected;
            OnValueChanged();
        }

        /// <summary>
        /// Resets the status of the filter
        /// </summary>
        public override void Reset()
        {
            IsProtected = false;
        }

        /// <summary>
        /// Initializes the state of the filter based on its current value
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is BooleanCriteria state)
            {
                // The criterion passed in is kept by reference, and later property changes are
                // written back into it.
                m_criterion = state;
                IsProtected = m_criterion.Value;
            }

            // Validation runs whether or not a BooleanCriteria was found, so an empty or foreign
            // Value still leaves a validated state.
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
