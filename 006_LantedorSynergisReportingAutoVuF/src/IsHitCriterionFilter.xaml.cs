/*
 * Filter control that ties a boolean IsHit dependency property to a BooleanCriteria. Each change
 * of IsHit copies the value into m_criterion and raises OnValueChanged. RefreshValue publishes
 * that same object as Value, and InitializeValue adopts a saved BooleanCriteria so later edits
 * change it directly.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Windows;

    using Lantedor.Platform.Windows.Controls.Filters;

    /// <summary>
    /// Interaction logic for IsHitCriterionFilter.xaml
    /// </summary>
    public partial class IsHitCriterionFilter
    {
        // Fields
        /// <summary>
        /// Represents the IsHit property
        /// </summary>
        public static readonly DependencyProperty IsHitProperty = DependencyProperty.Register(
            "IsHit",
            typeof(bool),
            typeof(IsHitCriterionFilter),
            new PropertyMetadata(false, OnPropertyIsHitChanged));

        /// <summary>
        /// Starts as a false criterion and is replaced by the saved one in InitializeValue.
        /// </summary>
        private BooleanCriteria m_criterion;

        /// <summary>
        /// Initializes a new instance of the <see cref="IsHitCriterionFilter"/> class.
        /// </summary>
        public IsHitCriterionFilter()
        {
            InitializeComponent();
            m_criterion = new BooleanCriteria(false);
        }

        /// <summary>
        /// Gets a value indicating whether a plate should be a hit
        /// </summary>
        public bool IsHit
        {
            get
            {
                return (bool)this.GetValue(IsHitProperty);
            }
            set
            {
                this.SetValue(IsHitProperty, value);
            }
        }

        private static void OnPropertyIsHitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var isHitFilter = d as IsHitCriterionFilter;
            // Only an IsHitCriterionFilter reaches the instance handler; any other sender is
            // ignored.
            isHitFilter?.OnIsHitChanged();
        }

        protected void OnIsHitChanged()
        {
            // The property is read back here, after WPF has already stored the new value.
            m_criterion.Value = IsHit;
            OnValueChanged();
        }

        public override void Reset()
        {
            // When IsHit is already false, the change callback does not run and no value change is
            // raised.
            IsHit = false;
        }

        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is BooleanCriteria)
            {
                // The saved criterion is adopted before IsHit is set, so the callback writes into
                // it. If the saved value is already false, the callback does not run.
                m_criterion = Value as BooleanCriteria;
                IsHit = m_criterion.Value;
            }
            ValidateState();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();

            // The same instance is published each time, so holders of Value see later edits to it.
            Value = m_criterion;
        }
    }
}
