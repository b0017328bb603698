namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    using Lantedor.Diagnostics;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Resources.Provider;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Windows.Data.Converters;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// Defines the <see cref="FilterBase"/> class, base class to filter report tasks.
    /// </summary>
    public class FilterBase : UserControl, IDisposable
    {
        /// <summary>
        /// Represents the filter access status.
        /// </summary>
        public const string FilterAccessStatus = "AccessStatus";

        /// <summary>
        /// Represents the filter access point rule type.
        /// </summary>
        public const string FilterAccessPointRuleType = "AccessPointRuleType";

        /// <summary>
        /// Represents the filter badge template.
        /// </summary> 
        public const string FilterBadgeTemplate = "BadgeTemplate";

        /// <summary>
        /// Represents the filter cardholder type.
        /// </summary>
        public const string FilterCardholderType = "CardholderType";

        /// <summary>
        /// Represents the filter cardholder.
        /// </summary>
        public const string FilterCardholder = "Cardholder";

        /// <summary>
        /// Represents the filter cardholder first name.
        /// </summary>
        public const string FilterCardholderFirstName = "FirstName";

        /// <summary>
        /// Represents the filter cardholder groups.
        /// </summary>
        public const string FilterCardholderGroups = "CardholderGroups";

        /// <summary>
        /// Represents the filter cardholder last name.
        /// </summary>
        public const string FilterCardholderLastName = "LastName";

        /// <summary>
        /// Represents the filter check in date.
        /// </summary>
        public const string FilterCheckinDate = "CheckinDate";

        /// <summary>
        /// Represents the filter credential assigned.
        /// </summary>
        public const string FilterCredentialAssigned = "CredentialAssigned";

        /// <summary>
        /// Represents the filter credential data.
        /// </summary>
        public const string FilterCredentialData = "CredentialData";

        /// <summary>
        /// Represents the filter credential status.
        /// </summary>
        public const string FilterCredentialStatus = "CredentialStatus";

        /// <summary>
        /// Represents the filter custom fields.
        /// </summary>
        public const string FilterCustomFields = "CustomFields";

        /// <summary>
        /// Represents the filter description.
        /// </summary>
        public const string FilterDescription = "Description";

        /// <summary>
        /// Represents the filter device type.
        /// </summary>
        public const string FilterDeviceType = "DeviceType";

        /// <summary>
        /// Represents the filter entity name.
        /// </summary>
        public const string FilterEntityName = "EntityName";

        /// <summary>
        /// Represents the filter entity type.
        /// </summary>
        public const string FilterEntityType = "EntityType";

        /// <summary>
        /// Represents the filter interface module name.
        /// </summary>
        public const string FilterInterfaceModuleName = "InterfaceModuleName";

        /// <summary>
        /// Represents the filter partition name.
        /// </summary>
        public const string FilterPartitionName = "PartitionName";

        /// <summary>
        /// Represents the filter physical name.
        /// </summary>
        public const string FilterPhysicalName = "PhysicalName";

        /// <summary>
        /// Represents the filter role name.
        /// </summary>
        public const string FilterRoleName = "RoleName";

        /// <summary>
        /// Represents the filter unit name.
        /// </summary>
        public const string FilterUnitName = "UnitName";

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="AbortMessage"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty AbortMessageProperty =
            DependencyProperty.Register(
                nameof(AbortMessage),
                typeof(string),
                typeof(FilterBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                nameof(Icon),
                typeof(ImageSource),
                typeof(FilterBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="IsApplied"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsAppliedProperty =
            DependencyProperty.Register(
                nameof(IsApplied),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false, OnPropertyIsAppliedChanged, OnPropertyIsAppliedCoerceValue));

        /// <summary>
        /// Identifies the <see cref="IsCollapsable"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsCollapsableProperty =
            DependencyProperty.Register(
                nameof(IsCollapsable),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(
                nameof(IsExpanded),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false, OnPropertyIsExpandedChanged));

        /// <summary>
        /// Identifies the <see cref="IsMandatory"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMandatoryProperty =
            DependencyProperty.Register(
                nameof(IsMandatory),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false, OnPropertyIsMandatoryChanged));

        /// <summary>
        /// Identifies the <see cref="IsResizable"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register(
                nameof(IsResizable),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsStateValid"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsStateValidProperty =
            DependencyProperty.Register(
                nameof(IsStateValid),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(true, OnPropertyIsStateValidChanged, OnPropertyIsStateValidCoerceValue));

        /// <summary>
        /// Identifies the <see cref="IsEmpty"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register(
                nameof(IsEmpty),
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the IsValidOrNotApplied dependency property .
        /// </summary>
        public static readonly DependencyProperty IsValidOrNotAppliedProperty =
            DependencyProperty.Register(
                "IsValidOrNotApplied",
                typeof(bool),
                typeof(FilterBase),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Priority"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.Register(
                nameof(Priority),
                typeof(int),
                typeof(FilterBase));

        /// <summary>
        /// Identifies the <see cref="Summary"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty SummaryProperty =
            DependencyProperty.Register(
                nameof(Summary),
                typeof(string),
                typeof(FilterBase),
                new PropertyMetadata(string.Empty, OnPropertySummaryChanged));

        /// <summary>
        /// Identifies the <see cref="ShortSummary"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty ShortSummaryProperty =
            DependencyProperty.Register(
                nameof(ShortSummary),
                typeof(string),
                typeof(FilterBase));

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(FilterBase));

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property .
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(object),
                typeof(FilterBase),
                new PropertyMetadata(OnPropertyValueChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Filled only by subclasses through UpdateWarnings; the collection instance itself never
        /// changes, so bindings to Warnings stay valid for the control's lifetime.
        /// </summary>
        private readonly ObservableCollection<Warning> m_warnings = new ObservableCollection<Warning>();
        /// <summary>
        /// Set once by the first EndSetup call; later setup passes skip value initialization and
        /// the automatic IsApplied decision.
        /// </summary>
        private bool m_isInitialized;
        /// <summary>
        /// True between BeginSetup and EndSetup; while set, IgnoreEvents suppresses value change
        /// handling and the IsAppliedChanged event.
        /// </summary>
        private bool m_isInitializing;
        private object m_reportFilter;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the filter message when the state is invalid.
        /// </summary>
        public string AbortMessage
        {
            get
            {
                return (string)GetValue(AbortMessageProperty);
            }
            set
            {
                SetValue(AbortMessageProperty, value);
            }
        }

        /// <summary>
        /// Gets the filter name.
        /// </summary>
        public string FilterName { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is applied.
        /// </summary>
        public bool IsApplied
        {
            get
            {
                return (bool)GetValue(IsAppliedProperty);
            }
            set
            {
                SetValue(IsAppliedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is collapsable.
        /// </summary>
        public bool IsCollapsable
        {
            get
            {
                return (bool)GetValue(IsCollapsableProperty);
            }
            set
            {
                SetValue(IsCollapsableProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is mandatory.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return (bool)GetValue(IsMandatoryProperty);
            }
            set
            {
                SetValue(IsMandatoryProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is resizable.
        /// </summary>
        public bool IsResizable
        {
            get
            {
                return (bool)GetValue(IsResizableProperty);
            }
            set
            {
                SetValue(IsResizableProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the filter is stretchable.
        /// </summary>
        public virtual bool IsStretchable => false;

        /// <summary>
        /// Gets or sets a value indicating whether the filter state is valid and can be applied
        /// </summary>
        public bool IsStateValid
        {
            get
            {
                return (bool)GetValue(IsStateValidProperty);
            }
            set
            {
                SetValue(IsStateValidProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter state is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (bool)GetValue(IsEmptyProperty);
            }
            set
            {
                SetValue(IsEmptyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the priority of the filter.
        /// </summary>
        public int Priority
        {
            get
            {
                return (int)GetValue(PriorityProperty);
            }
            set
            {
                SetValue(PriorityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the report filter.
        /// </summary>
        public object ReportFilter
        {
            get
            {
                return m_reportFilter;
            }
            set
            {
                // Reference comparison only, so assigning the same instance again does not call
                // OnAttached a second time.
                if (value != m_reportFilter)
                {
                    m_reportFilter = value;
                    // Called after the field is stored so overrides can read the new ReportFilter.
                    OnAttached();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is setting its parameters.
        /// </summary>
        public bool SettingParameters { get; set; }

        /// <summary>
        /// Gets a short summary of the filter.
        /// </summary>
        public string Summary
        {
            get
            {
                return (string)GetValue(SummaryProperty);
            }
            protected set
            {
                SetValue(SummaryProperty, value);
            }
        }

        /// <summary>
        /// Gets the short summary of the filter.
        /// </summary>
        public string ShortSummary
        {
            get
            {
                return (string)GetValue(ShortSummaryProperty);
            }
            protected set
            {
                SetValue(ShortSummaryProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the filter value.
        /// </summary>
        public object Value
        {
            get
            {
                return GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the warnings of the filter.
        /// </summary>
        public ObservableCollection<Warning> Warnings => m_warnings;

        /// <summary>
        /// Gets a value indicating whether the filter is ignoring its events.
        /// </summary>
        protected bool IgnoreEvents => m_isInitializing || SettingParameters;

        /// <summary>
        /// Gets or sets the filter on the filter parameters.
        /// </summary>
        protected Func<object, bool> ParametersFilter { get; set; }

        /// <summary>
        /// Gets the datastore proxy.
        /// </summary>
        protected IDatastoreProxy Proxy => Workspace.Proxy;

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a report is launched.
        /// </summary>
        public event EventHandler LaunchReport;

        /// <summary>
        /// Occurs when the filter's <see cref="Value"/> changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Occurs when the filter's <see cref="IsApplied"/> changed.
        /// </summary>
        public event EventHandler IsAppliedChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterBase"/> class.
        /// </summary>
        public FilterBase()
        {
            // Paired with RemoveInstance in the finalizer, so the profiler counts live instances
            // until they are collected.
            MemoryProfiler.AddInstance(this);
            // Runs in the constructor so IsValidOrNotApplied is bound before any property is set
            // on the filter.
            InitializeBindings();
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="FilterBase"/> class. 
        /// </summary>
        ~FilterBase()
        {
            // Passing false skips the binding cleanup, which touches other managed objects that
            // may already be finalized.
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by this <see cref="FilterBase"/> class.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is not suppressed here, so it still runs later and removes the
            // instance from the memory profiler.
            Dispose(true);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">Indicates if its a managed environment disposal or an unmanaged one.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Release managed objects
            if (disposing)
            {
                // Clears the self-referencing multibinding built in InitializeBindings.
                BindingOperations.ClearBinding(this, IsValidOrNotAppliedProperty);
                BindingOperations.ClearBinding(this, AbortMessageProperty);
                m_reportFilter = null;
            }
        }

        /// <summary>
        /// Callback when the <see cref="IsAppliedProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyIsAppliedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                // RefreshValue runs before OnIsAppliedChanged so that validation and warnings see
                // the value that matches the new applied state.
                filter.RefreshValue();
                filter.OnIsAppliedChanged();
            }
        }

        /// <summary>
        /// Callback when the <see cref="IsExpandedProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                filter.OnIsExpandedChanged();
            }
        }

        /// <summary>
        /// Callback when the <see cref="IsMandatoryProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyIsMandatoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            // Only the change to true is handled. Turning IsMandatory back off leaves
            // IsCollapsable false until it is set again.
            if (filter != null && filter.IsMandatory)
            {
                filter.IsCollapsable = false;
            }
        }

        /// <summary>
        /// Callback when the <see cref="IsStateValidProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyIsStateValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                filter.OnIsStateValidChanged();
            }
        }

        /// <summary>
        /// Callback when the <see cref="ValueProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                // Value changes made during setup or while parameters are being set do not
                // validate, update warnings or raise ValueChanged. EndSetup refreshes warnings and
                // emptiness itself on the first pass.
                if (filter.IgnoreEvents)
                {
                    return;
                }

                filter.OnValueChanged();
            }
        }

        /// <summary>
        /// Callback when the <see cref="SummaryProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertySummaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                // ShortSummary follows Summary on every change, so a subclass that sets
                // ShortSummary directly has its value replaced the next time Summary changes.
                filter.ShortSummary = e.NewValue as string;
            }
        }

        /// <summary>
        /// Occurs when the filter is attached.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Occurs when the <see cref="FilterBase"/> class <see cref="IsApplied"/> changed.
        /// </summary>
        protected virtual void OnIsAppliedChanged()
        {
            // The order matters. The state is validated first, then warnings are updated from that
            // state, and the expanded state is set from IsApplied.
            ValidateState();
            UpdateWarnings();
            // Applying a filter expands it and unapplying collapses it, replacing any expansion
            // the user chose.
            RefreshIsExpanded();

            // IsAppliedChanged is not raised while IgnoreEvents is true, so the automatic
            // IsApplied set in EndSetup reaches listeners only when SettingParameters is false.
            if (!IgnoreEvents)
            {
                IsAppliedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="FilterBase"/> class <see cref="IsExpanded"/> changed.
        /// </summary>
        protected virtual void OnIsExpandedChanged()
        {
        }

        /// <summary>
        /// Occurs when the <see cref="FilterBase"/> class <see cref="IsStateValid"/> changed.
        /// </summary>
        protected virtual void OnIsStateValidChanged()
        {
        }

        /// <summary>
        /// Occurs when launching report.
        /// </summary>
        protected void OnLaunchReport()
        {
            LaunchReport?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="FilterBase"/> class <see cref="Value"/> changed.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            // Same order as OnIsAppliedChanged, followed by the emptiness refresh. ValueChanged is
            // raised last so handlers see the updated state.
            ValidateState();
            UpdateWarnings();
            RefreshIsEmpty();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Begins to set the filter value and parameters.
        /// </summary>
        public void BeginSetup()
        {
            m_isInitializing = true;
        }

        /// <summary>
        /// Ends to set the filter value and parameters.
        /// </summary>
        public void EndSetup()
        {
            // Only the first EndSetup initializes the value and decides IsApplied. Later Begin/End
            // pairs only suppress events.
            if (!m_isInitialized)
            {
                InitializeValue();
                UpdateWarnings();
                RefreshIsEmpty();

                var customFilterCriteria = Value as CustomFilterCriteria;

                // A CustomFilterCriteria with a null inner Value leaves IsApplied unchanged. Any
                // other non-null Value applies the filter, and a null Value unapplies it.
                if (customFilterCriteria == null || customFilterCriteria.Value != null)
                {
                    // The IsApplied change callback still runs here, but IsAppliedChanged is not
                    // raised because m_isInitializing is still true.
                    IsApplied = Value != null;
                }

                m_isInitialized = true;
            }

            // Cleared after the IsApplied assignment so that assignment does not raise
            // IsAppliedChanged.
            m_isInitializing = false;
        }

        /// <summary>
        /// Initializes the filter instance with the selected workspace.
        /// </summary>
        /// <param name="workspace">The selected workspace.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Indicates validation of filters for the selected system.
        /// </summary>
        /// <returns>True if filter is valid for the selected system.</returns>
        public virtual bool IsFilterValidforSystem() => true;

        /// <summary>
        /// Determines whether the specified workspace differs from the active one.
        /// </summary>
        /// <param name="workspace">The selected workspace.</param>
        /// <returns>True if the workspace is not the same as the current.</returns>
        public bool RequireInitialize(IWorkspace workspace)
        {
            // Identity comparison, so an equal but different workspace instance still requires
            // initialization.
            return !ReferenceEquals(Workspace, workspace);
        }

        /// <summary>
        /// Resets the filter.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Sets the filter on the filter parameters.
        /// </summary>
        /// <param name="paramsFilter">The parameter filter.</param>
        public virtual void SetParameterFilter(Func<object, bool> paramsFilter)
        {
            ParametersFilter = paramsFilter;
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="objParams">The object parameters.</param>
        public virtual void SetParameters(params object[] objParams)
        {
        }

        /// <summary>
        /// Determines whether the filter can be applied according to licensing.
        /// </summary>
        /// <returns>True if the filter can be applied, otherwise false.</returns>
        public virtual bool VerifyLicense()
        {
            return true;
        }

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected virtual void InitializeValue()
        {
        }

        /// <summary>
        /// Coerces the <see cref="IsApplied"/> property value.
        /// </summary>
        /// <param name="proposedValue">The proposed value.</param>
        /// <returns>The coerced value.</returns>
        protected virtual bool OnIsAppliedCoerceValue(bool proposedValue)
        {
            return proposedValue;
        }

        /// <summary>
        /// Coerces the <see cref="IsStateValid"/> property value.
        /// </summary>
        /// <param name="proposedValue">The proposed value.</param>
        /// <returns>The coerced value.</returns>
        protected virtual bool OnIsStateValidCoerceValue(bool proposedValue)
        {
            // Ignore false validity when not mandatory and not applied
            if (!IsMandatory && !IsApplied)
            {
                // A filter that is optional and not applied is never reported invalid. The coerced
                // value is recomputed only when IsStateValid is set or coerced again, so changing
                // IsApplied does not recoerce it by itself.
                return true;
            }

            return proposedValue;
        }

        /// <summary>
        /// Refreshes the <see cref="Value"/> property with its actual <see cref="object"/>.
        /// </summary>
        protected virtual void RefreshValue()
        {
        }

        /// <summary>
        /// Refreshes the <see cref="IsEmpty"/> property.
        /// </summary>
        protected virtual void RefreshIsEmpty()
        {
        }

        /// <summary>
        /// Updates the filter's warnings.
        /// </summary>
        protected virtual void UpdateWarnings()
        {
        }

        /// <summary>
        /// Updates and refreshes the filter's <see cref="UserControl.ToolTip"/>.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Reviewed. Suppression is OK here.")]
        protected virtual void UpdateSummary()
        {
        }

        /// <summary>
        /// Validates the filter's state.
        /// </summary>
        protected virtual void ValidateState()
        {
        }

        /// <summary>
        /// Coerces the <see cref="IsApplied"/> property value.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="baseValue">The base value.</param>
        /// <returns>The coerced value.</returns>
        private static object OnPropertyIsAppliedCoerceValue(DependencyObject d, object baseValue)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                if (baseValue is bool)
                {
                    // Non-bool base values pass through unchanged rather than being cast.
                    return filter.OnIsAppliedCoerceValue((bool)baseValue);
                }
            }

            return baseValue;
        }

        /// <summary>
        /// Coerces the <see cref="IsStateValid"/> property value.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="baseValue">The base value.</param>
        /// <returns>The coerced value.</returns>
        private static object OnPropertyIsStateValidCoerceValue(DependencyObject d, object baseValue)
        {
            var filter = d as FilterBase;
            if (filter != null)
            {
                if (baseValue is bool)
                {
                    return filter.OnIsStateValidCoerceValue((bool)baseValue);
                }
            }

            return baseValue;
        }

        /// <summary>
        /// Initializes the dependency properties binding.
        /// </summary>
        [SuppressMessage(
            "Reliability",
            "CA2000:Dispose objects before losing scope",
            Justification = "Reviewed, Suppression is ok here")]
        private void InitializeBindings()
        {
            // IsValidOrNotApplied = IsStateValid OR NOT IsApplied. For example, a filter that is
            // invalid and applied gives false, and one that is invalid and not applied gives true.
            var multiBinding = new MultiBinding()
            {
                Converter = new OrMultiValueConverter(),
            };

            multiBinding.Bindings.Add(
                new Binding()
                {
                    Source = this,
                    Path = new PropertyPath(IsStateValidProperty),
                });

            multiBinding.Bindings.Add(
                new Binding
                {
                    Source = this,
                    Path = new PropertyPath(IsAppliedProperty),
                    Converter = new NotConverter(),
                });

            SetBinding(IsValidOrNotAppliedProperty, multiBinding);
        }

        internal void RefreshIsExpanded()
        {
            // Keeps the expanded state in line with the applied state. It is also called by
            // FilterExpander when its content's applied state changes.
            IsExpanded = IsApplied;
        }
        #endregion
    }
}
