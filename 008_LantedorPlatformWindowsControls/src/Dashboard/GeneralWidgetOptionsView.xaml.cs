/*
 * Edits a widget's general options: its refresh interval, split into a number and a time unit, and
 * whether its background colour is still the initial one. Refresh loads both from WidgetData.
 * After that, any change to RefreshInterval or RelativeUnit goes through a property-changed
 * callback that converts the pair back to seconds and writes it to WidgetData.
 * UpdateGlobalDashboardRefresh is called from outside to show the dashboard-wide refresh setting.
 * The background flag is recomputed when the colour changes or is reverted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Dashboard
{
    /// <summary>
    /// Interaction logic for GeneralWidgetOptionsView.xaml
    /// </summary>
    public partial class GeneralWidgetOptionsView : WidgetOptionsView
    {
        /// <summary>
        /// Defaults to 1 with unit Seconds; the callback fires only when the value actually
        /// changes.
        /// </summary>
        public static readonly DependencyProperty RefreshIntervalProperty = DependencyProperty.Register("RefreshInterval", typeof(int), typeof(GeneralWidgetOptionsView), new PropertyMetadata(1, new PropertyChangedCallback(OnRefreshIntervalChangedCallback)));

        public static readonly DependencyProperty GlobalDashboardAutoRefreshProperty = DependencyProperty.Register("GlobalDashboardAutoRefresh", typeof(bool), typeof(GeneralWidgetOptionsView));

        public static readonly DependencyProperty RelativeUnitProperty = DependencyProperty.Register("RelativeUnit", typeof(RelativeTimeUnit), typeof(GeneralWidgetOptionsView), new UIPropertyMetadata(RelativeTimeUnit.Seconds, new PropertyChangedCallback(OnRelativeUnitChanged)));

        public static readonly DependencyProperty IsDefaultBackgroundValueProperty = DependencyProperty.Register("IsDefaultBackgroundValue", typeof(bool), typeof(GeneralWidgetOptionsView), new PropertyMetadata(true));

        public int RefreshInterval { get => (int)GetValue(RefreshIntervalProperty); set => SetValue(RefreshIntervalProperty, value); }

        public bool GlobalDashboardAutoRefresh { get => (bool)GetValue(GlobalDashboardAutoRefreshProperty); set => SetValue(GlobalDashboardAutoRefreshProperty, value); }

        public RelativeTimeUnit RelativeUnit { get => (RelativeTimeUnit)GetValue(RelativeUnitProperty); set => SetValue(RelativeUnitProperty, value); }

        public bool IsDefaultBackgroundValue { get => (bool)GetValue(IsDefaultBackgroundValueProperty); set => SetValue(IsDefaultBackgroundValueProperty, value); }

        public GeneralWidgetOptionsView() : base(null)
        {
            InitializeComponent();

            // The XAML binds to this control's own properties.
            DataContext = this;
        }

        protected override void Refresh()
        {
            if (WidgetData != null)
            {
                // Set the UI default values from the widget
                SetRefreshInterval(WidgetData.RefreshInterval);
                RefreshIsDefaultBackgroundColor();
            }
            base.Refresh();
        }

        private TimeSpan GetRefreshInterval()
        {
            // Combines the two UI values into seconds through TimeUnitHelper.
            return TimeSpan.FromSeconds(TimeUnitHelper.GetRefreshIntervalInSec(RelativeUnit, RefreshInterval));
        }

        private void SetRefreshInterval(TimeSpan interval)
        {
            // The cast drops fractional seconds, so 1.5 s is treated as 1.
            var rt = TimeUnitHelper.GetRelativeTimeFromSeconds((int)interval.TotalSeconds);
            RefreshInterval = rt.Interval;
            RelativeUnit = rt.Unit;
        }

        private void RefreshIsDefaultBackgroundColor()
        {
            if (WidgetData is Widget widget)
            {
                IsDefaultBackgroundValue = (widget.BackgroundColor == widget.InitialBackgroundColor);
            }
            else
            {
                // Data that is not a Widget has no colours to compare and counts as default.
                IsDefaultBackgroundValue = true;
            }
        }

        private void UpdateWidgetDataRefreshInterval()
        {
            if (WidgetData != null)
            {
                WidgetData.RefreshInterval = GetRefreshInterval();
            }
        }

        public void UpdateGlobalDashboardRefresh(bool autoRefresh, int intervalInSeconds)
        {
            // update xaml view with global dashboard refresh value
            GlobalDashboardAutoRefresh = autoRefresh;
            // When auto refresh is off the text is not touched and keeps whatever it last showed.
            if (GlobalDashboardAutoRefresh)
            {
                RelativeTime globalRefreshInterval = TimeUnitHelper.GetRelativeTimeFromSeconds(intervalInSeconds);
                var unitString = RelativeTimeUnitToStringConverter.Convert(globalRefreshInterval.Unit);
                // The localized format receives the interval number as its first argument and the
                // unit text as its second.
                DashboardAutoRefreshText.Text = string.Format(TLanguage.GetString(TLanguageID.DashboardAutoRefreshText), globalRefreshInterval.Interval, unitString);
            }
        }

        private static void OnRefreshIntervalChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is GeneralWidgetOptionsView instance)
            {
                instance.OnRefreshIntervalChanged();
            }
        }

        private static void OnRelativeUnitChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is GeneralWidgetOptionsView instance)
            {
                instance.RelativeUnitChanged();
            }
        }

        private void OnRefreshIntervalChanged()
        {
            UpdateWidgetDataRefreshInterval();
        }

        private void RelativeUnitChanged()
        {
            UpdateWidgetDataRefreshInterval();
        }

        private void OnRevertDefaultValueClick(object sender, RoutedEventArgs e)
        {
            IsDefaultBackgroundValue = true;
            if (WidgetData is Widget widget)
            {
                widget.BackgroundColor = widget.InitialBackgroundColor;
            }
        }

        /// <summary>
        /// Recomputes the flag after any colour change that the view reports.
        /// </summary>
        private void OnCurrentBackgroundColorChanged(object sender, EventArgs e)
        {
            RefreshIsDefaultBackgroundColor();
        }
    }
}
