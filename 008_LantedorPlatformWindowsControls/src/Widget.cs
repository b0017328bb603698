using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Synergis.Windows.Data.Commands;
using Lantedor.Windows.Data.Converters;
using Lantedor.Workspace.Commands;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base for dashboard tiles. The view and options view are built lazily, settings are cached
    /// for saving until OnModified, and a UI-thread timer drives Refresh.
    /// </summary>
    public abstract class Widget : DependencyObject, IWidget, IDisposable, ICommandThunk
    {
        #region Dependency Properties
        /// <summary>
        /// If the value set in the constructor equals this default, no change callback fires; see
        /// the constructor.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(Widget), new PropertyMetadata(WidgetHelper.DefaultBackgroundColor, OnBackgroundColorChanged));

        /// <summary>
        /// Written only through SetBackgroundBrush, which also recomputes ForegroundBrush.
        /// </summary>
        public static readonly DependencyPropertyKey BackgroundBrushPropertyKey = DependencyProperty.RegisterReadOnly("BackgroundBrush", typeof(SolidColorBrush), typeof(Widget), new PropertyMetadata(null));

        public static readonly DependencyPropertyKey ForegroundBrushPropertyKey = DependencyProperty.RegisterReadOnly("ForegroundBrush", typeof(SolidColorBrush), typeof(Widget), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(bool), typeof(Widget), new PropertyMetadata(false, OnShowTitlePropertyChangedCallback));

        public static readonly DependencyProperty IsTitleVisibilityEditableProperty = DependencyProperty.Register("IsTitleVisibilityEditable", typeof(bool), typeof(Widget), new PropertyMetadata(true));

        public static readonly DependencyProperty RefreshAutomaticallyProperty = DependencyProperty.Register("RefreshAutomatically", typeof(bool), typeof(Widget), new PropertyMetadata(false, OnRefreshChangedCallback));

        public static readonly DependencyProperty RefreshIntervalProperty = DependencyProperty.Register("RefreshInterval", typeof(TimeSpan), typeof(Widget),
            new PropertyMetadata(WidgetHelper.DefaultRefreshInterval, OnRefreshChangedCallback));

        /// <summary>
        /// Despite the Key suffix, this is an ordinary read-write property, not a read-only key.
        /// </summary>
        public static readonly DependencyProperty TitlePropertyKey = DependencyProperty.Register("Title", typeof(string), typeof(Widget), new PropertyMetadata(string.Empty, OnTitlePropertyChangedCallback));
        #endregion

        /// <summary>
        /// Occurs when the Widget got modified. When this event fires, the parent
        /// owning the widget is responsible to persist its state.
        /// </summary>
        public event EventHandler Modified;

        public event EventHandler Loaded;

        #region Properties
        /// <summary>
        /// Gets the name of the widget.
        /// </summary>
        public abstract string WidgetName { get; }

        /// <summary>
        /// Gets the type id of the widget.
        /// </summary>
        public abstract Guid WidgetTypeId { get; }

        /// <summary>
        /// Gets the logger of this instance.
        /// </summary>
        protected ILogger Logger { get; }

        /// <summary>
        /// Must be set before View is first read to have any effect.
        /// </summary>
        public bool IsPrivilegeGranted { get; set; } = true;

        /// <summary>
        /// Gets or sets the size of the widget.
        /// </summary>
        public virtual Size WidgetSize { get; set; } = WidgetHelper.DefaultWidgetSize;

        /// <summary>
        /// Gets the background color.
        /// </summary>
        /// <value>The background color.</value>
        /// <remarks>
        /// Color SHOULD NOT be change by the widget itself.
        /// This color defines the overall style of the dashboard.
        /// All widgets MUST NOT have the same background color.
        /// </remarks>
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Sets the background brush.
        /// </summary>
        /// <remarks>
        /// Widgets using the default style goes to that code.
        /// </remarks>
        public SolidColorBrush BackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(BackgroundBrushPropertyKey.DependencyProperty); }
            private set { SetValue(BackgroundBrushPropertyKey, value); }
        }

        public SolidColorBrush ForegroundBrush
        {
            get { return (SolidColorBrush)GetValue(ForegroundBrushPropertyKey.DependencyProperty); }
            private set { SetValue(ForegroundBrushPropertyKey, value); }
        }

        public bool IsPublic { get { return false; } }

        /// <summary>
        /// Gets or sets a value indicating whether to show the title or not.
        /// </summary>
        /// <value><c>true</c> if show the title; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// This property MUST be used by the widget with priority.
        /// If this is set to false, widget SHOULD NOT use the internal <see cref="Title"/>.
        /// </remarks>
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the widget user can change the visibility of the <see cref="ShowTitle"/> title bar at runtime.
        /// </summary>
        public bool IsTitleVisibilityEditable
        {
            get { return (bool)GetValue(IsTitleVisibilityEditableProperty); }
            set { SetValue(IsTitleVisibilityEditableProperty, value); }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        /// <remarks>
        /// This title will be shown in the title bar in case the widget does not have a title.
        /// If the user use an empty title, we should show nothing.
        /// <see cref="ShowTitle"/>
        /// </remarks>
        public string Title
        {
            get { return (string)GetValue(TitlePropertyKey); }
            set { SetValue(TitlePropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to refresh automatically or not.
        /// </summary>
        /// <value><c>true</c> if refresh automatically; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// The information will refresh automatically based on the Interval.
        /// If the user still can force the data to refresh it's up to the widget.
        ///
        /// Consider that your refresh event can be started anytime.
        /// You are responsible to cancel an ongoing refresh event if
        /// the event have background thread, this event modifies stated
        /// object in the widget.
        /// (If you want to cancel and ongoing event, you will need to override <see cref="CancelRefresh"/>
        ///
        /// <see cref="RefreshInterval"/>
        /// </remarks>
        public virtual bool RefreshAutomatically
        {
            get { return (bool)GetValue(RefreshAutomaticallyProperty); }
            set { SetValue(RefreshAutomaticallyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the interval between 2 automatic data refresh.
        /// </summary>
        /// <value>The interval.</value>
        /// <remarks>
        /// <see cref="RefreshAutomatically"/>
        /// </remarks>
        public virtual TimeSpan RefreshInterval
        {
            get { return (TimeSpan)GetValue(RefreshIntervalProperty); }
            set { SetValue(RefreshIntervalProperty, value); }
        }

        /// <summary>
        /// Gets the widget view. The main widget view that represent the widget.
        /// </summary>
        /// <remarks>
        /// This property must return a valid <see cref="UIElement"/> no matter
        /// the state of the widget.
        ///
        /// Even if the widget data is not valid a valid object must be returned.
        /// The best way to implement this is to always
        /// return an Empty Widget UserControl object.
        /// The widget could then set its content to VisibilityCollapsed and return
        /// itself when it is ready.
        ///
        /// This property is called soon as the object have been just created. It must at least
        /// contain the menu bar you want to show, with custom elements.
        /// The MenuBar will not be modified.  (No way to change menu item, add, or other element. Hide, etc.)
        /// <see cref="OptionsView"/>
        /// </remarks>
        public UIElement View
        {
            get
            {
                // After disposal no new view is built; the getter returns whatever the field still
                // holds.
                if (m_widgetView == null && !m_isDisposed)
                {
                    // IsPrivilegeGranted is only read when the view is first created. Changing it
                    // afterwards does not replace an existing view.
                    if (IsPrivilegeGranted)
                    {
                        m_widgetView = CreateView();
                    }
                    else
                    {
                        m_widgetView = new InsufficientPrivilegesControl(this);
                    }
                }

                return m_widgetView;
            }
        }

        /// <summary>
        /// Gets the widget options view.
        /// </summary>
        /// <remarks>
        /// This property will be called upon dashboard option creation.
        /// A good way to keep the memory use to the minimum is to
        /// not create this property until it is needed. It is possible you may never create the options view.
        /// (Lazy loading is always good).
        ///
        /// If the dashboard don't want to show a specific widget options view, return null.
        /// You can return anything you want in this properties. This is the view that user will
        /// see to modify itself quickly.
        /// <see cref="View"/>
        /// </remarks>
        public UIElement OptionsView
        {
            get
            {
                if (m_optionsView == null && !m_isDisposed)
                {
                    m_optionsView = CreateOptionView();
                }

                return m_optionsView;
            }
        }

        /// <summary>
        /// Gets the maximum size for this widget.
        /// </summary>
        /// <value>The max size.</value>
        /// <remarks>
        /// <see cref="Size"/>
        /// </remarks>
        public virtual Size MaxWidgetSize
        {
            get { return WidgetHelper.DefaultMaxWidgetSize; }
        }

        /// <summary>
        /// Gets the minimum size for this widget.
        /// </summary>
        /// <value>The min size.</value>
        /// <remarks>
        /// <see cref="Size"/>
        /// </remarks>
        public virtual Size MinWidgetSize
        {
            get { return WidgetHelper.DefaultMinWidgetSize; }
        }

        /// <summary>
        /// Gets or sets the position on the dashboard for the top left corner.
        /// </summary>
        /// <value>The position.</value>
        public virtual Point Position { get; set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id { get; }

        /// <summary>
        /// Gets a value indicating whether the widget can be resized horizontally.
        /// </summary>
        public virtual bool IsResizableHorizontally
        {
            get
            {
                return true;  // Specify true by default.
            }
        }

        /// <summary>
        /// Gets a value indicating whether the widget can be resized vertically.
        /// </summary>
        public virtual bool IsResizableVertically
        {
            get
            {
                return true;  // Specify true by default.
            }
        }

        /// <summary>
        /// Gets the initial background color.
        /// </summary>
        /// <value>The initial background color.</value>
        public virtual Color InitialBackgroundColor
        {
            get { return WidgetHelper.DefaultBackgroundColor; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// Any selected widget can be dragged by dragging on ANY part of the widget.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the Z-order.
        /// </summary>
        public int ZOrder { get; set; }

        /// <summary>
        /// Gets a boolean indicating if the widget can be refreshed by an auto-refresh timer.
        /// </summary>
        public virtual bool IsRefreshable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the String for specific Configuration.
        /// </summary>
        /// <value>The specific configuration.</value>
        public string SpecificConfiguration
        {
            get
            {
                try
                {
                    // Serialize failures are logged and turned into null, the same value as having
                    // nothing to store.
                    return Serialize();
                }
                catch (Exception e)
                {
                    ((ILogger)Logger).TraceDebug(e, "Exception while trying to serialize widget");
                    return null;
                }
            }

            set
            {
                try
                {
                    // Null leaves the current settings as they are. Exceptions from Deserialize
                    // are logged and swallowed, so a partial restore is possible.
                    if (value != null)
                    {
                        Deserialize(value);
                    }
                }
                catch (Exception e)
                {
                    ((ILogger)Logger).TraceDebug(e, "Exception while trying to deserialize widget");
                }
            }
        }

        /// <summary>
        /// Allow disabling the auto refresh only.
        /// </summary>
        public bool DisableAutoRefresh { get; set; }

        /// <summary>
        /// Gets the content of the current widget view.
        /// </summary>
        /// <remarks>
        /// Useful when you want to give focus to controls, or when you need access to the View's ViewModel.
        /// </remarks>
        public FrameworkElement ContentView
        {
            // Returns null until View has been read, because it never creates the view itself.
            get { return m_widgetView?.Content as FrameworkElement; }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace
        {
            get { return m_workspace; }
        }

        /// <summary>
        /// Gets or set the state of this widget.
        /// If true, this widget has a been either loaded and/or refresh at least once.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                // Only assignments made while not yet loaded have any effect, and each of them
                // raises Loaded. Loaded is raised before the field is updated, so handlers still
                // read IsLoaded as false. Once true, the value can no longer be changed.
                if (_isLoaded == false)
                {
                    Loaded?.Invoke(this, new EventArgs());
                    _isLoaded = value;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Assigned by both InitializeFromToolbox and Initialize.
        /// </summary>
        protected IWorkspace m_workspace;

        //Async support.
        private readonly CommandHandlerCollection m_commandHandlerCollection = new CommandHandlerCollection();

        private DispatcherTimer m_timer;

        /// <summary>
        /// Is the refresh pending? It can be true if the timer ticked
        /// while the content view was not visible.
        /// </summary>
        protected bool m_refreshPending;

        private bool m_forceNextRefresh;

        protected UserControl m_widgetView;
        private UserControl m_optionsView;
        private Guid m_serializationId = Guid.Empty;
        private WidgetData m_widgetData;

        private SolidColorBrush m_logicalBackgroundColor;

        private bool _isLoaded;
        private bool m_isDisposed;
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Widget" /> class.
        /// </summary>
        protected Widget()
        {
            Id = Guid.NewGuid();
            Logger = GlobalLogManager.CreateInstanceLogger(this);

            // Initialize all properties to their default values
            BackgroundColor = InitialBackgroundColor;
            // Setting BackgroundColor just above raises no change callback when
            // InitialBackgroundColor equals the registered default, so BackgroundBrush and
            // ForegroundBrush would stay null. Calling the handler here makes sure both brushes
            // always exist after construction. The event args are ignored by the handler, so a
            // default instance is enough.
            OnBackgroundColorChanged(this, default(DependencyPropertyChangedEventArgs));
            // WidgetName and InitialBackgroundColor are virtual members called from the base
            // constructor. Overrides run before any derived constructor body, so they must not
            // depend on derived fields.
            Title = WidgetName;
        }
        #endregion

        #region IDispose implemented
        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing. The disposed flag is set even when disposing is false, so
            // the lazy getters stop creating views either way.
            if (m_isDisposed)
            {
                return;
            }
            if (disposing)
            {
                // In case the widget is still selected during its disposal (module unloading, for instance)
                if (m_timer != null)
                {
                    m_timer.Stop();
                    m_timer = null;
                }

                // This must run before the view field is cleared below, because ContentView reads
                // through m_widgetView.
                if (ContentView != null)
                {
                    ContentView.IsVisibleChanged -= ViewOnIsVisibleChanged;
                }

                var disposableView = m_widgetView as IDisposable;
                if (disposableView != null)
                {
                    disposableView.Dispose();
                    // Only a view that implements IDisposable is released here. Any other view
                    // stays referenced and is still returned by View after disposal.
                    m_widgetView = null;
                }

                var disposableOptions = m_optionsView as IDisposable;
                if (disposableOptions != null)
                {
                    disposableOptions.Dispose();
                    m_optionsView = null;
                }

                ((IDisposable)Logger)?.Dispose();

                //Remove the command handlers
                m_commandHandlerCollection.Clear();
            }

            m_isDisposed = true;
        }
        #endregion

        #region Timer and refreshing
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            // If we have a view and it's not visible, the refresh is pending until dependency property change.
            if (ContentView != null && !ContentView.IsVisible)
            {
                m_refreshPending = true;
                return;
            }
            // Only refresh if auto-refresh is turned on
            if (!DisableAutoRefresh)
            {
                // OnModified sets this flag. The next timed refresh first calls CancelRefresh, so
                // work started under the previous settings can be stopped before a new refresh
                // begins. The visibility path below neither cancels nor clears the flag.
                if (m_forceNextRefresh)
                {
                    CancelRefresh();
                    m_forceNextRefresh = false;
                }
                Refresh();
            }
        }

        private void ViewOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (ContentView != null && ContentView.IsVisible && m_refreshPending)
            {
                if (!DisableAutoRefresh)
                {
                    Refresh();
                    // The pending flag is cleared only after a refresh actually ran. With
                    // DisableAutoRefresh set it stays pending until a later visibility change.
                    m_refreshPending = false;
                }
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// In charge of converting widget data into XMlWidget. This CAN NOT return null.
        /// You need to do a cast on the object you need to save in SpecificConfiguration
        /// </summary>
        /// <returns>An instance of WidgetDashboardConfigurationData. This CAN NOT be null.</returns>
        /// <seealso cref="SpecificConfiguration"/>
        public WidgetData ToWidgetData()
        {
            // A cached instance is returned while nothing has called OnModified. Only Position,
            // WidgetSize and ZOrder are refreshed on it. Title, colours, refresh settings and
            // SpecificConfiguration stay as first captured, so a derived widget must call
            // OnModified whenever its own configuration changes. Callers also share this same
            // instance.
            if (m_widgetData != null)
            {
                ((ILogger)Logger).TraceDebug("Nothing to serialize, widget is the same {0}", WidgetName);
                m_widgetData.Position = Position;
                m_widgetData.WidgetSize = WidgetSize;
                m_widgetData.ZOrder = ZOrder;
                return m_widgetData;
            }

            ((ILogger)Logger).TraceDebug("Serializing widget {0}", WidgetName);

            // The id is created once and kept, so repeated saves of the same widget carry the same
            // SerializationId.
            if (m_serializationId.IsEmpty())
            {
                m_serializationId = Guid.NewGuid();
            }

            m_widgetData = new WidgetData
            {
                SerializationId = m_serializationId,
                WidgetTypeId = WidgetTypeId,
                WidgetSize = WidgetSize,
                Position = Position,
                RefreshRate = RefreshInterval,
                RefreshAutomatically = RefreshAutomatically,
                SpecificConfiguration = SpecificConfiguration,
                BackgroundColor = BackgroundColor,
                ShowTitle = ShowTitle,
                Title = Title,
                ZOrder = ZOrder
            };

            return m_widgetData;
        }

        /// <summary>
        /// Each setter below goes through its property callback and may call OnModified. Restoring
        /// therefore clears the ToWidgetData cache and can raise Modified several times. A null
        /// argument throws.
        /// </summary>
        public void FromWidgetData(WidgetData xmlWidget)
        {
            // An empty stored id gets a fresh one, so every restored widget has a non-empty id.
            m_serializationId = xmlWidget.SerializationId.IsEmpty() ? Guid.NewGuid() : xmlWidget.SerializationId;
            WidgetSize = xmlWidget.WidgetSize;
            ZOrder = xmlWidget.ZOrder;
            Position = xmlWidget.Position;
            RefreshInterval = xmlWidget.RefreshRate;
            RefreshAutomatically = xmlWidget.RefreshAutomatically;
            Title = xmlWidget.Title;
            BackgroundColor = xmlWidget.BackgroundColor;
            ShowTitle = xmlWidget.ShowTitle;
            // SpecificConfiguration is restored last, so Deserialize in a derived widget already
            // sees the restored common properties.
            SpecificConfiguration = xmlWidget.SpecificConfiguration;
            // The setters above only rebuild the timer when a value actually changes. If the
            // stored refresh settings equal the current ones, no callback fires, so this final
            // call keeps the timer in line with the restored state.
            InitializeRefreshTimer();
        }
        #endregion

        #region IWidget Methods implemented
        /// <summary>
        /// Creates the main view of the widget.
        /// </summary>
        /// <returns>The widget view.</returns>
        public abstract UserControl CreateView();

        /// <summary>
        /// This event is called just before the widget is dragging.
        /// e is true if you want to override the dragging action.
        /// </summary>
        public virtual void OnWidgetBeginDrag(CancelEventArgs e)
        {
        }

        public virtual void OnWidgetEndDrag(EventArgs e)
        {
        }

        /// <summary>
        /// Initializes from toolbox.
        /// </summary>
        public void InitializeFromToolbox(IWorkspace workspace)
        {
            // Only the workspace is stored here; no visibility handler or command handlers are
            // added, unlike Initialize.
            m_workspace = workspace;
        }

        /// <summary>
        /// This method is called when the widget has been added to the dashboard.
        /// Initialize is called after the constructor so no need to pass the default
        /// arguments also passed in the contstructor
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            // Reading View first forces the lazy view to be created, so ContentView can resolve
            // before subscribing. Content that is not a FrameworkElement gets no visibility
            // handler, and its ticks always refresh.
            if (View != null && ContentView != null)
            {
                ContentView.IsVisibleChanged += ViewOnIsVisibleChanged;
            }

            //Add command handlers
            AddCommandHandlers();
        }

        /// <summary>
        /// Validates the command states.
        /// Best is to call EvaluateCommand and for each commands that we can handle,
        /// set the available states.
        /// </summary>
        /// <param name="command">See <see cref="IWorkspaceCommand"/> (command includes ID and type)</param>
        /// <param name="args">Can be cast if you are waiting for a specific type of object.</param>
        public virtual void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            // Overrides that skip the base call bypass every handler added through
            // AddCommandHandler.
            m_commandHandlerCollection.EvaluateCommand(command, args);
        }

        /// <summary>
        /// Executes the command (by a button for example).
        /// </summary>
        /// <param name="command">See <see cref="IWorkspaceCommand"/> (command includes ID and type)</param>
        /// <param name="args">Can be cast if you are waiting for a specific type of object.</param>
        public virtual void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            m_commandHandlerCollection.ExecuteCommand(command, args);
        }

        /// <summary>
        /// This method initialize the timer to ensure that we get the refresh timing
        /// needed by the user. This is used internally.
        ///
        /// Called in this class when the <see cref="RefreshInterval"/>,
        /// <see cref="RefreshAutomatically"/> is changed.
        /// </summary>
        public void InitializeRefreshTimer()
        {
            // The old timer is stopped and dropped first, so changing the settings never leaves
            // two timers ticking.
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer = null;
            }

            // A zero or negative interval, a non-refreshable widget, or auto refresh turned off
            // leaves no timer at all.
            if (!IsRefreshable || !RefreshAutomatically || RefreshInterval.TotalSeconds <= 0)
            {
                return;
            }

            //If user put 300 seconds, convert it to 0:05:00 , without days
            ((ILogger)Logger).TraceDebug("Starting timer to refresh widget with a refresh interval of {0} sec.", RefreshInterval);
            // Rebuilding from TotalSeconds rounds to whole milliseconds on .NET Framework. For
            // example, 1.0004 s becomes 1 s.
            TimeSpan dueInterval = TimeSpan.FromSeconds(RefreshInterval.TotalSeconds);
            // int.MaxValue milliseconds is about 24.8 days. A 30-day interval, for example, is
            // clamped to that.
            if (dueInterval.TotalMilliseconds > int.MaxValue)
            {
                //Overflow exception will be thrown later on when setting the interval, so we are setting the interval here to a great value.
                dueInterval = TimeSpan.FromMilliseconds(int.MaxValue);
            }

            // DispatcherTimer binds to the dispatcher of the calling thread, so ticks and Refresh
            // run on that thread. This method must be called from the thread that owns the view.
            m_timer = new DispatcherTimer();
            m_timer.Tick += OnRefreshTimerTick;
            m_timer.Interval = dueInterval;
            m_timer.Start();
        }

        /// <summary>
        /// Creates the option view. You SHOULD return null if there is no Options.
        /// </summary>
        /// <returns>A control that can be null.</returns>
        public virtual UserControl CreateOptionView()
        {
            return null;
        }

        /// <summary>
        /// This method is called when an refresh event (thread) is still
        /// running. This method is usefull when the human close the dashboard or
        /// module, and the refresh is still in progress.
        ///
        /// Cancel all background thread operations if you need.
        /// </summary>
        public virtual void CancelRefresh()
        {
        }

        /// <summary>
        /// This method is called when the data needs to be refreshed.
        /// This method CAN be called by a timer/Async (and manually by the user if a button
        /// in the widget toolbar is available to do that.
        /// The background thread is not defined. If you need to refresh data via network,
        /// start a background thread to handle that. Be careful to not modify the
        /// refreshed data when the widget see its view is invalidated.
        /// Best thing is to cache the data to have a fast response time.
        /// </summary>
        public virtual void Refresh()
        {
        }

        #endregion

        #region Widget Methods implemented
        /// <summary>
        /// This methods sets the custom background brush that will be
        /// applied to the widget.
        /// </summary>
        /// <param name="backgroundBrush"></param>
        public void SetCustomBackgroundBrush(SolidColorBrush backgroundBrush)
        {
            m_logicalBackgroundColor = backgroundBrush;
            // A custom brush takes precedence over BackgroundColor for display. Passing null
            // reverts to BackgroundColor. This does not call OnModified.
            SetBackgroundBrush(m_logicalBackgroundColor?.Color ?? BackgroundColor);
        }

        /// <summary>
        /// Deserializes the specified value. Overriden by widgets.
        /// </summary>
        protected virtual void Deserialize(string value)
        {
        }

        /// <summary>
        /// Serializes the widget's Specific Configuration as a string.
        /// </summary>
        /// <returns>The serialized widget data</returns>
        protected virtual string Serialize()
        {
            return null;
        }
        #endregion

        #region Protected
        protected static string ToJson(object data)
        {
            // Null maps to null, which SpecificConfiguration treats as nothing stored.
            if (data == null)
            {
                return null;
            }

            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Called when the widget has been modified. The parent needs
        /// to save the configuration in this case. The widget will not
        /// save itself. The parent needs to know that the widget is modified
        /// too.
        /// Here the event is raised once the widget data is modified and the <see cref="Modified"/> is raised.
        /// </summary>
        protected void OnModified()
        {
            // Every change callback routes here, including during construction and FromWidgetData.
            // Handlers of Modified can therefore fire while the widget is still being set up.
            m_forceNextRefresh = true;

            // Reset serialization cache upon widget becoming dirty
            m_widgetData = null;

            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds a command handler using delegates.
        /// </summary>
        /// <param name="commandId">The command id that needs to be handled</param>
        /// <param name="evaluateCommand">The handler that evaluates the command</param>
        /// <param name="executeCommand">The hanlder that executes the command</param>
        protected void AddCommandHandler(Guid commandId, Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommand, Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommand)
        {
            // Handlers are normally added from AddCommandHandlers, which Initialize calls, and are
            // cleared on Dispose.
            m_commandHandlerCollection.Add(new Synergis.Windows.Data.Commands.CommandHandler(commandId, evaluateCommand, executeCommand));
        }

        /// <summary>
        /// Adds the full command handlers that are implemented by the widget.
        /// </summary>
        protected virtual void AddCommandHandlers()
        {
        }

        /// <summary>
        /// Removes the command handler from the collection. If the commands are no
        /// longer supported, this method can be called to re-enable the native command handling
        /// </summary>
        /// <remarks>This does not throw an exception if the given command id cannot be found.</remarks>
        /// <param name="commandId">The command id of the <see cref="Synergis.Common.Interfaces.Commands.ICommandHandler"/> to remove</param>
        protected void RemoveCommandHandler(Guid commandId)
        {
            m_commandHandlerCollection.Remove(commandId);
        }
        #endregion

        #region PropertyChangedCallback
        private static void OnBackgroundColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as Widget;
            // While a custom brush is set, BackgroundColor changes update neither brush and do not
            // reach OnBackgroundChanged, so OnModified is not called for them either.
            if (widget != null && widget.m_logicalBackgroundColor == null)
            {
                widget.OnBackgroundChanged();
            }
        }

        /// <summary>
        /// Occurs when background color is changed.
        /// </summary>
        protected virtual void OnBackgroundChanged()
        {
            SetBackgroundBrush(BackgroundColor);
            OnModified();
        }

        private static void OnShowTitlePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as Widget;
            widget?.OnModified();
        }

        private static void OnTitlePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as Widget;
            widget?.OnModified();
        }

        /// <summary>
        /// Both refresh properties share this callback, so changing either one rebuilds the timer.
        /// </summary>
        private static void OnRefreshChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as Widget;
            if (widget != null)
            {
                widget.InitializeRefreshTimer();
                widget.OnModified();
            }
        }

        private void SetContrastForegroundColorFromGivenBackground(SolidColorBrush brush)
        {
            var textColorContrastConverter = new TextColorContrastConverter();
            ForegroundBrush = textColorContrastConverter.Convert(brush, typeof(SolidColorBrush), null, System.Globalization.CultureInfo.InvariantCulture) as SolidColorBrush;
        }

        private void SetBackgroundBrush(Color backgroundColor)
        {
            // A new brush is created on each change instead of mutating the current one, so
            // holders of the old brush are unaffected.
            BackgroundBrush = new SolidColorBrush(backgroundColor);
            SetContrastForegroundColorFromGivenBackground(BackgroundBrush);
        }
        #endregion
    }
}
