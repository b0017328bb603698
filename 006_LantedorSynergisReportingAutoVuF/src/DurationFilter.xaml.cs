/*
 * Filter control that ties a TimeSpan dependency property to a DurationCriteria. Any change of
 * Duration, whether from the UI, Reset or InitializeValue, copies the value into m_criteria and
 * raises OnValueChanged. RefreshValue publishes m_criteria itself as Value. InitializeValue adopts
 * a saved DurationCriteria instance, so later edits change that object directly.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Windows;

    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// Represents a filter for setting a duration.
    /// </summary>
    public partial class DurationFilter
    {
        // Fields
        /// <summary>
        /// Represents the Duration property
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register(
            "Duration",
            typeof(System.TimeSpan),
            typeof(DurationFilter),
            new PropertyMetadata(System.TimeSpan.Zero, OnPropertyDurationChanged));


        /// <summary>
        /// Replaced by the saved criteria in InitializeValue, so it is not always the instance
        /// created here.
        /// </summary>
        private DurationCriteria m_criteria = new DurationCriteria();

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationFilter"/> class.
        /// </summary>
        public DurationFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        public System.TimeSpan Duration
        {
            get
            {
                return (System.TimeSpan)this.GetValue(DurationProperty);
            }
            set
            {
                this.SetValue(DurationProperty, value);
            }
        }

        private static void OnPropertyDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var durFilter = d as DurationFilter;
            durFilter?.OnDurationChanged();
        }

        protected void OnDurationChanged()
        {
            // WPF calls the change callback only when the value differs, so setting the same
            // duration again does not reach this line.
            m_criteria.Duration = this.Duration;

            this.OnValueChanged();
        }

        /// <summary>
        /// Resets the filter to its default values.
        /// </summary>
        public override void Reset()
        {
            // When Duration is already zero, no change callback runs and OnValueChanged is not
            // raised.
            this.Duration = System.TimeSpan.Zero;
        }

        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (this.Value is DurationCriteria)
            {
                // The criteria is adopted before Duration is set, so the change callback writes
                // into the adopted object. If the values are equal, the callback does not run at
                // all.
                m_criteria = (DurationCriteria)this.Value;
                Duration = m_criteria.Duration;
            }
            ValidateState();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();

            // The same object is assigned on every refresh, not a copy.
            this.Value = m_criteria;
        }
    }
}
