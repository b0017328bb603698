using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    ///     Interaction logic for EndTimeSelectorCtrl.xaml
    /// </summary>
    public partial class EndTimeSelectorCtrl : UserControl, IComponentConnector
    {
        #region Enumeration

        /// <summary>
        /// Type of end time
        /// </summary>
        public enum EndTimeType
        {
            /// <summary>None</summary>
            None = 0,
            /// <summary>
            /// Infinite
            /// </summary>
            Infinite = 0x1,
            /// <summary>
            /// Relative
            /// </summary>
            Relative = 0x2,
            /// <summary>
            /// Absolute
            /// </summary>
            Absolute = 0x4,
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the absolute time
        /// </summary>
        public DateTime AbsoluteTime
        {
            get { return (DateTime)GetValue(AbsoluteTimeProperty); }
            set { SetValue(AbsoluteTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the display string for absolute end time
        /// </summary>
        public string AbsoluteTimeString
        {
            get { return (string)GetValue(AbsoluteTimeStringProperty); }
            set { SetValue(AbsoluteTimeStringProperty, value); }
        }

        /// <summary>
        /// Gets or sets the display string for infinite end time
        /// </summary>
        public string InfiniteString
        {
            get { return (string)GetValue(InfiniteStringProperty); }
            set { SetValue(InfiniteStringProperty, value); }
        }

        /// <summary>
        /// Gets or sets the end relative time
        /// </summary>
        public int RelativeTime
        {
            get { return (int)GetValue(RelativeTimeProperty); }
            set { SetValue(RelativeTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the display string for relative end time
        /// </summary>
        public string RelativeTimeString
        {
            get { return (string)GetValue(RelativeTimeStringProperty); }
            set { SetValue(RelativeTimeStringProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected end time type
        /// </summary>
        public EndTimeType SelectedEndTimeType
        {
            get { return (EndTimeType)GetValue(SelectedEndTimeTypeProperty); }
            set { SetValue(SelectedEndTimeTypeProperty, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Create an instance.
        /// </summary>
        public EndTimeSelectorCtrl()
        {
            // Defaults come from static metadata evaluated once, when the type is first used.
            // AbsoluteTime is that day's local midnight converted to UTC, RelativeTime is 1, and
            // SelectedEndTimeType is Infinite, which matches the radio the XAML checks initially.
            // The three label strings are looked up once at that same moment.
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// <para>Identifies the <see cref="AbsoluteTime"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty AbsoluteTimeProperty = DependencyProperty.Register("AbsoluteTime",
            typeof(DateTime),
            typeof(EndTimeSelectorCtrl),
            new FrameworkPropertyMetadata(DateTime.Now.Date.ToUniversalTime(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// <para>Identifies the <see cref="AbsoluteTimeString"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty AbsoluteTimeStringProperty = DependencyProperty.Register("AbsoluteTimeString",
            typeof(string),
            typeof(EndTimeSelectorCtrl),
            new PropertyMetadata(TLanguage.GetString(5943)));

        /// <summary>
        /// <para>Identifies the <see cref="InfiniteString"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty InfiniteStringProperty = DependencyProperty.Register("InfiniteString",
            typeof(string),
            typeof(EndTimeSelectorCtrl),
            new PropertyMetadata(TLanguage.GetString(5941)));

        /// <summary>
        /// <para>Identifies the <see cref="RelativeTime"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty RelativeTimeProperty = DependencyProperty.Register("RelativeTime",
            typeof(int),
            typeof(EndTimeSelectorCtrl),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// <para>Identifies the <see cref="RelativeTimeString"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty RelativeTimeStringProperty = DependencyProperty.Register("RelativeTimeString",
            typeof(string),
            typeof(EndTimeSelectorCtrl),
            new PropertyMetadata(TLanguage.GetString(5942)));

        /// <summary>
        /// <para>Identifies the <see cref="SelectedEndTimeType"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty SelectedEndTimeTypeProperty = DependencyProperty.Register("SelectedEndTimeType",
            typeof(EndTimeType),
            typeof(EndTimeSelectorCtrl),
            new FrameworkPropertyMetadata(EndTimeType.Infinite, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertySelectedEndTimeTypeChanged));

        /// <summary>
        /// Dependency property changed callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertySelectedEndTimeTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only instances of this control are handled; any other sender is ignored.
            var owner = sender as EndTimeSelectorCtrl;
            owner?.OnSelectedEndTimeTypeChanged();
        }
        #endregion

        #region Variable Declarations
        /// <summary>
        /// Re-entrancy guard between the radios and SelectedEndTimeType. Each direction sets it
        /// before writing to the other side, so the write-back that this triggers returns early
        /// instead of looping or overwriting the value being applied.
        /// </summary>
        private bool m_isSettingInternalyEndTimeType = false;
        #endregion

        #region Event Handler

        private void OnRadioAbsoluteChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Absolute);
        }

        private void OnRadioInfiniteChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Infinite);
        }

        private void OnRadioRelativeChecked(object sender, RoutedEventArgs e)
        {
            SetInternalEndTimeType(EndTimeType.Relative);
        }

        /// <summary>
        /// Pushes an external change of SelectedEndTimeType into the radios. Checking a radio
        /// raises its Checked handler synchronously, which reaches SetInternalEndTimeType while the
        /// flag is set and so does not write the type back.
        /// </summary>
        private void OnSelectedEndTimeTypeChanged()
        {
            if (!m_isSettingInternalyEndTimeType)
            {
                m_isSettingInternalyEndTimeType = true;
                switch (SelectedEndTimeType)
                {
                    case EndTimeType.Infinite:
                        m_endRadioInfinite.IsChecked = true;
                        break;
                    case EndTimeType.Relative:
                        m_endRadioRelative.IsChecked = true;
                        break;
                    case EndTimeType.Absolute:
                        m_endRadioAbsolute.IsChecked = true;
                        break;
                    // None and any value outside the three cases leave the radios unchanged.
                    default:
                        break;
                }
                m_isSettingInternalyEndTimeType = false;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="workspace"></param>
        public void Initialize(IWorkspace workspace)
        {
            // The converter is the XAML resource used by the date picker binding. If the key does
            // not resolve to that type, nothing is initialized, and workspace is only dereferenced
            // when the converter is found.
            var converter = this.Resources["UtcToLocalTimeConverter"] as UtcToLocalTimeConverter;
            converter?.Initialize(workspace.Services.Get<ITimeZoneService>());
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Called from the Checked handlers. Setting the property fires the changed callback, which
        /// sees the flag and skips updating the radio that caused it.
        /// </summary>
        private void SetInternalEndTimeType(EndTimeType selectType)
        {
            if (!m_isSettingInternalyEndTimeType)
            {
                m_isSettingInternalyEndTimeType = true;
                SelectedEndTimeType = selectType;
                m_isSettingInternalyEndTimeType = false;
            }
        }
        #endregion
    }
}
