/*
 * Hosts one workspace monitor in a WPF window and keeps the window's size, position, fullscreen
 * and fullscreen-video state in step with the workspace, the monitor and the Win32 window
 * underneath. Initialize must run before the window is shown, because the SourceInitialized and
 * Loaded handlers read Monitor and Workspace; it stores them, subscribes to their events and binds
 * ActiveView, IsFullscreen and ShowTilesOnly to the monitor context and the workspace.
 * Dependency-property callbacks go through static delegates into instance methods, which apply
 * window style and call the virtual RefreshLayout, while a window-procedure hook supplies min/max
 * sizes and records normal-state bounds after a user move or resize. Those bounds and the window
 * state are read from the "Window" options on workspace initialization and written back on close.
 * Derived windows supply the layout parts (canvas, taskbar, docked tabs, pane) through virtual
 * properties that return null here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Lantedor.Directory.Proxy.Configuration;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Interop.PInvoke;
using Lantedor.Net;
using Lantedor.Platform.Common.Interfaces.HomePage;
using Lantedor.Platform.Common.Misc;
using Lantedor.Platform.Common.Modules;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Platform.Setup;
using Lantedor.Platform.Windows.Controls.HomePage;
using Lantedor.Platform.Windows.Controls.HomePage.Resources;
using Lantedor.Platform.Windows.Data;
using Lantedor.Platform.Windows.Data.Notifications;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Tiles.Maps;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.VideoSurveillance.Common.Interfaces;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.MapWorkspace;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Options;
using Lantedor.Workspace.Pages;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using CancelEventHandler = System.ComponentModel.CancelEventHandler;
using IMonitor = Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor;
using InputType = Lantedor.Interop.PInvoke.InputType;
using IPage = Lantedor.Workspace.Pages.IPage;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Screen = System.Windows.Forms.Screen;
using Size = System.Windows.Size;
using Task = System.Threading.Tasks.Task;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base window for one workspace monitor; subclasses provide the visual parts and override
    /// RefreshLayout and the other empty hooks, while this class owns window state, screen
    /// placement, pinned popups and page views.
    /// </summary>
    public class MonitorWindowBase : GlassWindow, IMonitorWindow, IDisposable, IModalHost
    {
        #region Dependency properties

        /// <summary>
        /// All dependency properties are registered in the static constructor instead of in field
        /// initializers; the read-only ones are exposed as keys, and values go through the
        /// protected setters below.
        /// </summary>
        public static readonly DependencyProperty EnableRatioViewboxProperty;
        public static readonly DependencyProperty FadingMessageProperty;
        public static readonly DependencyProperty HasNoMinSizeProperty;
        public static readonly DependencyProperty IsFullscreenProperty;
        public static readonly DependencyProperty IsFullscreenVideoProperty;
        public static readonly DependencyProperty IsTaskbarAutoHideProperty;
        public static readonly DependencyProperty NotShowTilesOnlyProperty;
        /// <summary>
        /// ScreenMinimumHeight and ScreenMinimumWidth are computed by BindWindowToScreen from the
        /// screen working area and are fed to the Win32 minimum tracking size in WmGetMinMaxInfo.
        /// </summary>
        public static readonly DependencyPropertyKey ScreenMinimumHeightPropertyKey;
        public static readonly DependencyPropertyKey ScreenMinimumWidthPropertyKey;

        /// <summary>
        /// Bound one-way to ActivePage.View on the monitor context; each change swaps the visible
        /// view inside Canvas through OnActiveViewChanged.
        /// </summary>
        private static readonly DependencyProperty ActiveViewProperty;
        /// <summary>
        /// Private key, so only this class can turn on forced fullscreen; its change callback
        /// re-coerces IsFullscreen, which then stays true.
        /// </summary>
        private static readonly DependencyPropertyKey ForceFullscreenPropertyKey;
        /// <summary>
        /// Bound one-way to ActivePage.ShowTilesOnly; a change only triggers RefreshLayout.
        /// </summary>
        private static readonly DependencyProperty ShowTilesOnlyProperty;

        /// <summary>
        /// Changes to this collection reach the virtual OnNotificationCollectionChanged; the
        /// handler is attached in the constructor and detached in Dispose.
        /// </summary>
        protected readonly ObservableCollection<MonitorNotification> m_notifications = new ObservableCollection<MonitorNotification>();
        /// <summary>
        /// Keyed by PinnablePopup.UniqueId; adding a second popup with an existing id keeps the
        /// instance already stored. PinnedPopups filters these by IsPinned.
        /// </summary>
        private readonly Dictionary<Guid, PinnablePopup> m_pinnablePopups = new Dictionary<Guid, PinnablePopup>();
        /// <summary>
        /// Remembers which view each page put into Canvas, so the view can be taken out of its
        /// panel when the monitor reports the page removed.
        /// </summary>
        private readonly Dictionary<IPage, FrameworkElement> m_attachedViews = new Dictionary<IPage, FrameworkElement>();

        /// <summary>
        /// Device pixels per WPF unit, read from the composition target in the Loaded handler; for
        /// example 144 DPI gives 1.5. Until Loaded runs they stay 1, so any conversion done earlier
        /// treats units as pixels.
        /// </summary>
        private double m_dpiRatioX = 1;
        private double m_dpiRatioY = 1;

        /// <summary>
        /// Set on ENTERSIZEMOVE when the window is smaller than the screen minimum, checked on
        /// EXITSIZEMOVE to recompute the glass frame once, and reset at the end of
        /// UpdateGlassWindowFrame.
        /// </summary>
        private bool m_updateGlassWindowFrame;
        /// <summary>
        /// The view whose DataContext was set to this window's DataContext; cleared on the next
        /// active-view change so an old view does not keep the monitor context.
        /// </summary>
        private FrameworkElement m_bindedView;

        /// <summary>
        /// Whether or not the taskbar is above or below the video when the window is maximized. Only applicable when video is fullscreen.
        /// </summary>
        private static readonly bool WindowOverTaskbar;

        /// <summary>
        /// Runs once for the type: registers every dependency property, overrides WindowState
        /// metadata for this type, merges the taskbar auto-hide style into the application
        /// resources and reads the WindowOverTaskbar setting.
        /// </summary>
        static MonitorWindowBase()
        {
            EnableRatioViewboxProperty = DependencyProperty.Register(nameof(EnableRatioViewbox), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false));
            FadingMessageProperty = DependencyProperty.Register(nameof(FadingMessage), typeof(string), typeof(MonitorWindowBase), new PropertyMetadata(string.Empty, OnPropertyFadingMessageChanged));
            HasNoMinSizeProperty = DependencyProperty.Register(nameof(HasNoMinSize), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false, OnPropertyHasNoMinSizeChanged));
            IsFullscreenProperty = DependencyProperty.Register(nameof(IsFullscreen), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false, OnPropertyIsFullscreenChanged, OnPropertyIsFullscreenCoerceValue));
            IsFullscreenVideoProperty = DependencyProperty.Register(nameof(IsFullscreenVideo), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false, OnPropertyIsFullscreenVideoChanged));
            IsTaskbarAutoHideProperty = DependencyProperty.Register(nameof(IsTaskbarAutoHide), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(true));
            // Registered under a literal name with a default of true, unlike ShowTilesOnly which
            // defaults to false.
            NotShowTilesOnlyProperty = DependencyProperty.Register("NotShowTilesOnly", typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(true));
            ScreenMinimumHeightPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ScreenMinimumHeight), typeof(int), typeof(MonitorWindowBase),
                                                                                 new PropertyMetadata(0));
            ScreenMinimumWidthPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ScreenMinimumWidth), typeof(int), typeof(MonitorWindowBase),
                                                                                new PropertyMetadata(0));
            ActiveViewProperty = DependencyProperty.Register(nameof(ActiveView), typeof(FrameworkElement), typeof(MonitorWindowBase),
                                                             new PropertyMetadata(null, OnPropertyActiveViewChanged));
            // ForceFullscreen is read-only to callers; when it changes, OnForceFullscreenChanged
            // re-coerces IsFullscreen.
            ForceFullscreenPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ForceFullscreen), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false, OnPropertyForceFullscreenChanged));
            ShowTilesOnlyProperty = DependencyProperty.Register(nameof(ShowTilesOnly), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false, OnPropertyShowTilesOnlyChanged));

            // Default kept whenever the configuration below cannot be read, is not a UI
            // configuration, or any earlier step in the try block throws.
            WindowOverTaskbar = true;

            // Any exception here is swallowed; because the steps run in order, a failure in the
            // metadata override also skips the style merge and the configuration read.
            try
            {
                // The coerce callback forces non-default monitors out of Normal into Maximized,
                // and the change callback drives OnWindowStateChanged for every state transition.
                Window.WindowStateProperty.OverrideMetadata(typeof(MonitorWindowBase), new FrameworkPropertyMetadata(OnPropertyWindowStateChanged, OnPropertyWindowStateCoerceValue));

                var taskbarAutoHideStyle = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Taskbar\\TaskbarAutoHideStyle.xaml", UriKind.Relative)) as ResourceDictionary;
                // Without a running WPF application the loaded dictionary is not merged, so the
                // auto-hide style is unavailable to the windows.
                if (Application.Current != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(taskbarAutoHideStyle);
                }

                var config = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
                if (config != null)
                {
                    WindowOverTaskbar = config.Presentation.WindowOverTaskbar;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies culture flow direction and the configured font size, then wires the Loaded,
        /// SourceInitialized and notification handlers; no monitor or workspace exists yet, so
        /// Initialize has to follow before the window is shown.
        /// </summary>
        public MonitorWindowBase()
        {
            FlowDirection = TLanguage.CultureFlowDirection;
            if (Application.Current != null)
            {
                var config = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
                if (config != null)
                {
                    // The configured size is written both to the shared "DefaultFontSize"
                    // resource, which every window of the application sees, and to this window's
                    // FontSize.
                    Application.Current.Resources["DefaultFontSize"] = config.Presentation.DefaultFontSize;
                    FontSize = config.Presentation.DefaultFontSize;
                }
            }

            UseLayoutRounding = true;

            // Both handlers dereference Monitor, so Initialize must have been called before the
            // window is loaded or its source created.
            Loaded += OnLoaded;
            SourceInitialized += OnSourceInitialized;
            m_notifications.CollectionChanged += OnNotificationCollectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by UpdatePinnedLayout to the UniqueId of the only pinned popup when exactly one is
        /// docked, and to Guid.Empty otherwise.
        /// </summary>
        public Guid ActivePinnedContent { get; set; }

        public FrameworkElement ActiveView => (FrameworkElement)GetValue(ActiveViewProperty);
        public AdornerLayer AdornerLayer { get; protected set; }

        /// <summary>
        /// Index into Screen.AllScreens, taken from the application's Monitor parameter when
        /// fullscreen is not forced. When set, Loaded places the window on that screen and
        /// maximizes it, and LoadOptions and SaveOptions skip the window options.
        /// </summary>
        public int? AssociatedMonitor { get; set; }
        public double DpiRatioX => m_dpiRatioX;
        public double DpiRatioY => m_dpiRatioY;

        public bool EnableRatioViewbox
        {
            get => (bool)GetValue(EnableRatioViewboxProperty);
            protected set => SetValue(EnableRatioViewboxProperty, value);
        }

        public string FadingMessage
        {
            get => (string)GetValue(FadingMessageProperty);
            set => SetValue(FadingMessageProperty, value);
        }

        public bool ForceFullscreen
        {
            get => (bool)GetValue(ForceFullscreenPropertyKey.DependencyProperty);
            protected set => SetValue(ForceFullscreenPropertyKey, value);
        }

        public bool HasNoMinSize
        {
            get => (bool)GetValue(HasNoMinSizeProperty);
            protected set => SetValue(HasNoMinSizeProperty, value);
        }

        /// <summary>
        /// Zero until the Loaded handler reads the handle; SetWindowPos calls made before then are
        /// given a zero handle.
        /// </summary>
        public nint Hwnd => m_hwnd;

        /// <summary>
        /// Forwards to the monitor; with no monitor the getter returns false and the setter does
        /// nothing.
        /// </summary>
        public bool IsDirty
        {
            get => Monitor?.IsDirty == true;
            set
            {
                if (Monitor != null)
                {
                    Monitor.IsDirty = value;
                }
            }
        }

        public bool IsFullscreen
        {
            get => (bool)GetValue(IsFullscreenProperty);
            set => SetValue(IsFullscreenProperty, value);
        }

        public bool IsFullscreenVideo
        {
            get => (bool)GetValue(IsFullscreenVideoProperty);
            set => SetValue(IsFullscreenVideoProperty, value);
        }

        public virtual bool IsHomePageVisible => false;

        public bool IsTaskbarAutoHide
        {
            get => (bool)GetValue(IsTaskbarAutoHideProperty);
            set => SetValue(IsTaskbarAutoHideProperty, value);
        }

        public IMonitor Monitor { get; private set; }

        /// <summary>
        /// Builds a new list on every call; during fullscreen video it is always empty, so
        /// UpdatePinnedLayout undocks every popup while video fills the window.
        /// </summary>
        public List<PinnablePopup> PinnedPopups
        {
            get
            {
                if (IsFullscreenVideo)
                {
                    return new List<PinnablePopup>();
                }
                return m_pinnablePopups.Values.Where(popup => popup.IsPinned).ToList();
            }
        }

        /// <summary>
        /// Copied from the workspace in Initialize.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// The screen given to Initialize; BindWindowToScreen and WmGetMinMaxInfo use it for
        /// non-default monitors and for fullscreen.
        /// </summary>
        public Screen Screen { get; private set; }

        public int ScreenMinimumHeight
        {
            get => (int)GetValue(ScreenMinimumHeightPropertyKey.DependencyProperty);
            protected set => SetValue(ScreenMinimumHeightPropertyKey, value);
        }

        public int ScreenMinimumWidth
        {
            get => (int)GetValue(ScreenMinimumWidthPropertyKey.DependencyProperty);
            protected set => SetValue(ScreenMinimumWidthPropertyKey, value);
        }

        public bool ShowTilesOnly => (bool)GetValue(ShowTilesOnlyProperty);


        /// <summary>
        /// Layout slot of the taskbar in its parent's coordinates, or a zero-size rectangle at the
        /// origin when the derived window has no taskbar.
        /// </summary>
        public Rect TaskbarBounds
        {
            get
            {
                // Can be null if there is no taskbar in the WorldView
                var taskbar = Taskbar;
                var taskbarLayoutSlot = new Rect();
                if (taskbar != null)
                {
                    taskbarLayoutSlot = LayoutInformation.GetLayoutSlot(taskbar);
                }

                return taskbarLayoutSlot;
            }
        }

        /// <summary>
        /// Only the two known taskbar types report a dock position; a missing taskbar or any other
        /// element type falls back to Dock.Top.
        /// </summary>
        public Dock TaskbarPosition
        {
            get
            {
                var taskbar = Taskbar;
                if (taskbar != null)
                {
                    if (taskbar is Taskbar.Taskbar taskbarObject)
                    {
                        return taskbarObject.DockPosition;
                    }

                    if (taskbar is Taskbar.SimpleTaskbar simpleTaskbarObject)
                    {
                        return simpleTaskbarObject.DockPosition;
                    }
                    return Dock.Top;
                }
                return Dock.Top;
            }
        }

        /// <summary>
        /// Held as the Epsilon workspace interface; Initialize casts the Lantedor.Workspace
        /// workspace it receives to this type.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// These layout parts are null here; OnActiveViewChanged dereferences Canvas and
        /// UpdatePinnedLayout dereferences DockedTabs, DockedContent and DockablePane, so a
        /// subclass that shows views or pins popups must return real elements.
        /// </summary>
        protected virtual Grid Canvas => null;

        protected virtual DockablePane DockablePane => null;

        protected virtual Grid DockedContent => null;

        protected virtual TabControl DockedTabs => null;

        protected virtual Grid MasterGrid => null;

        protected virtual FrameworkElement Taskbar => null;

        /// <summary>
        /// Read-only with no setter, so it stays false unless a subclass overrides it; when true
        /// the window cannot be moved, loses resizing after load and skips loading options.
        /// </summary>
        protected virtual bool IsRemoteConfig { get; }

        #endregion

        /// <summary>
        /// Raised from OnIsFullscreenChanged with the new IsFullscreen value and whether this is
        /// the default monitor.
        /// </summary>
        public event EventHandler<IsFullscreenChangedEventArgs> IsFullscreenChanged;

        /// <summary>
        /// Raised from every WindowState change after resize mode and layout have been updated,
        /// including changes pushed from other monitor windows.
        /// </summary>
        public event EventHandler<EventArgs> WindowStateChanged;

        /// <summary>
        /// Modal host hooks return no panel here; subclasses that host modal content override them.
        /// </summary>
        public virtual Panel GetModalPanel()
        {
            return null;
        }

        public virtual Panel GetPartialModalPanel()
        {
            return null;
        }

        /// <summary>
        /// No finalizer is declared, so cleanup happens only when Dispose is called.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Detaches from the monitor's page removal, the workspace's Initialized event and the
        /// notification collection, then forgets the page-to-view map; views already in Canvas are
        /// left in place.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeMonitor();
                UnsubscribeWorkspace();
                m_notifications.CollectionChanged -= OnNotificationCollectionChanged;
                m_attachedViews.Clear();
            }
        }

        /// <summary>
        /// Adding raises CollectionChanged, so subclasses see the new notification in
        /// OnNotificationCollectionChanged.
        /// </summary>
        public virtual void AddNotification(MonitorNotification notification)
        {
            m_notifications.Add(notification);
        }

        /// <summary>
        /// Hands window geometry from one monitor window to its replacement: owner and size are
        /// copied, the fullscreen flag is set with SetCurrentValue so the existing binding to
        /// IsMultipleMonitor stays in place, and the style is applied before both layouts refresh.
        /// </summary>
        public static void SwitchMonitorWindows(MonitorWindowBase oldWindow, MonitorWindowBase newWindow)
        {
            newWindow.Owner = oldWindow.Owner;
            newWindow.Height = oldWindow.Height;
            newWindow.Width = oldWindow.Width;

            var isFullscreen = oldWindow.IsFullscreen;
            newWindow.SetCurrentValue(IsFullscreenProperty, isFullscreen);
            // With restore false the result depends only on IsFullscreen: fullscreen goes through
            // SetWindowToFullScreen, otherwise the window is set to Normal.
            newWindow.ApplyWindowStyle(false);

            newWindow.RefreshLayout();
            oldWindow.RefreshLayout();
        }

        /// <summary>
        /// Registers the popup by UniqueId, rebuilds the docked area from all pinned popups, then
        /// lets the subclass show the one just added.
        /// </summary>
        public void AddPinnedPopup(PinnablePopup popup)
        {
            if (!m_pinnablePopups.ContainsKey(popup.UniqueId))
            {
                m_pinnablePopups.Add(popup.UniqueId, popup);
            }

            UpdatePinnedLayout();
            ShowPinnedPopup(popup);
        }

        /// <summary>
        /// Apply the window state.
        /// </summary>
        /// <param name="restore">True if it's a restore, False if not. This also means the method is called from the IsFullscreenChanged. This is a bit cumbersome, but it works http://stackoverflow.com/a/9490515 </param>
        public void ApplyWindowStyle(bool restore)
        {
            // Fullscreen always wins; outside fullscreen, restore returns to the state kept in
            // m_windowState by Maximize, Restore and SaveSizeAndPosition.
            if (IsFullscreen)
            {
                SetWindowToFullScreen();
            }
            else if (restore)
            {
                // Before re-maximizing, the window is bound and sized to the screen it was on when
                // fullscreen began, falling back to its own screen if fullscreen was never
                // entered.
                if (m_windowState == WindowState.Maximized)
                {
                    BindWindowToScreen(m_screenBeforeFullscreen ?? Screen, true);
                }

                WindowState = m_windowState;
            }
            else
            {
                // The coerce callback still turns this Normal into Maximized for non-default
                // monitors.
                WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Computes minimum sizes from the screen and, when fill is true, moves and sizes the
        /// native window onto it in device pixels through SetWindowPos.
        /// </summary>
        public void BindWindowToScreen(Screen screen, bool fill)
        {
            var workingArea = screen.WorkingArea;
            var bounds = screen.Bounds;

            // Minimum dimension should limited to the size of the monitor
            // Sometimes the Height is larger than the Width, thus leading to a bigger minimum Width when using the
            // Math.Min computation.
            ScreenMinimumWidth = workingArea.Width >= 1024 ? 1024 : workingArea.Width;
            ScreenMinimumHeight = workingArea.Height >= 768 ? 768 : workingArea.Height;

            if (fill)
            {
                // Fullscreen with WindowOverTaskbar uses the whole screen bounds, so the window
                // covers the taskbar instead of stopping at the working area.
                if (WindowOverTaskbar && IsFullscreen)
                    workingArea = bounds;

                WindowsAPI.SetWindowPos(m_hwnd, IntPtr.Zero, workingArea.Left, workingArea.Top,
                                        workingArea.Width, workingArea.Height, 16u);
            }
        }

        /// <summary>
        /// Any keyboard focus entering this window makes its monitor the workspace's active
        /// monitor; unlike the mouse handler this assumes Workspace is already set.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewGotKeyboardFocus(e);

            if (Workspace.ActiveMonitor != Monitor)
            {
                Workspace.ActiveMonitor = Monitor;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Activation always reasserts this monitor as active, even when it already is.
            Workspace.ActiveMonitor = Monitor;

            //Taskbar autohide was resetting on some cases for some unknown reason. This resolves the issue.
            if (GetBindingExpression(IsTaskbarAutoHideProperty) == null)
            {
                // Re-creates the auto-hide multi-binding only when none is attached to the
                // property.
                BindIsTaskbarAutoHideProperty();
            }
        }

        /// <summary>
        /// Closing any monitor window saves options (written only by the default monitor) and then
        /// shuts down the whole application.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            SaveOptions();
            Application.Current.Shutdown();
        }

        protected virtual void OnFadingMessageChanged()
        {
        }

        /// <summary>
        /// Re-coercion runs OnIsFullscreenCoerceValue, which returns true while ForceFullscreen is
        /// set, so the window enters fullscreen regardless of the bound value.
        /// </summary>
        protected virtual void OnForceFullscreenChanged()
        {
            CoerceValue(IsFullscreenProperty);
        }

        protected virtual void OnGlassWindowFrameUpdated()
        {
        }

        protected virtual void OnHasNoMinSizeChanged()
        {
        }

        /// <summary>
        /// Applies style in restore mode so leaving fullscreen returns to the saved state,
        /// refreshes the layout, then notifies listeners; Monitor must be set because IsDefault is
        /// read for the event arguments.
        /// </summary>
        protected virtual void OnIsFullscreenChanged()
        {
            ApplyWindowStyle(true);
            RefreshLayout();

            IsFullscreenChanged?.Invoke(this, new IsFullscreenChangedEventArgs(IsFullscreen, Monitor.IsDefault));
        }

        /// <summary>
        /// Switches into or out of video fullscreen, then relayouts and rebuilds the docked area,
        /// which PinnedPopups leaves empty while video is fullscreen.
        /// </summary>
        protected virtual void OnIsFullscreenVideoChanged()
        {
            ApplyFullScreenVideo(IsFullscreenVideo);
            RefreshLayout();
            UpdatePinnedLayout();
        }

        /// <summary>
        /// The base handler is not called and the event is left unhandled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = false;
        }

        /// <summary>
        /// Handles only Win+Down, Win+Left and Win+Right while maximized; every other key up is
        /// left unhandled without calling the base.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            e.Handled = false;

            if (WindowState == WindowState.Maximized)
            {
                if ((e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right) && (Keyboard.IsKeyDown(Key.LWin) || Keyboard.IsKeyDown(Key.RWin)))
                {
                    // Win+Down restores the window, which in multi-monitor mode turns off
                    // IsMultipleMonitor instead of setting Normal.
                    if (e.Key == Key.Down)
                    {
                        Restore();
                    }
                    else
                    {
                        // For Win+Left or Win+Right the resize mode is adjusted first, then the
                        // same Win plus arrow chord is sent again through SendInput as two
                        // keyboard inputs.
                        SetResizeMode(ResizeMode.CanResize);

                        var winInput = new INPUT
                        {
                            Type = (uint)InputType.KEYBOARD,
                            Data = { Keyboard = new KEYBDINPUT { Vk = 0x5B } } // Left Windows
                        };
                        var keyInput = new INPUT
                        {
                            Type = (uint)InputType.KEYBOARD,
                            Data = { Keyboard = new KEYBDINPUT { Vk = (ushort)(e.Key == Key.Left ? 0x25 : 0x27) } } // Left or Right Key
                        };
                        var inputs = new[] { winInput, keyInput };
                        WindowsAPI.SendInput(2, inputs, Marshal.SizeOf(typeof(INPUT)));
                    }
                    // Marked handled only after one of these chords was processed.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// On loaded.
        /// </summary>
        protected virtual void OnLoaded()
        {
            // Remote configuration locks resizing at ApplicationIdle priority, after pending work
            // has run; otherwise forced fullscreen is applied here, where ApplyWindowStyle sees
            // the coerced IsFullscreen and takes the fullscreen path.
            if (IsRemoteConfig)
            {
                Dispatcher.BeginInvoke(() => ResizeMode = ResizeMode.NoResize, DispatcherPriority.ApplicationIdle);
            }
            else if (ForceFullscreen)
            {
                ApplyWindowStyle(false);
            }

            RefreshLayout();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            e.Handled = false;
        }

        /// <summary>
        /// Any mouse press in the window makes its monitor active before normal processing; nothing
        /// happens before Initialize has set Workspace.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (Workspace != null)
            {
                Workspace.ActiveMonitor = Monitor;
            }

            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// A non-default monitor may be Maximized or Minimized but never Normal: a request for
        /// Normal is turned into Maximized. Without a monitor, values pass through unchanged.
        /// </summary>
        private WindowState OnWindowStateCoerceValue(WindowState value)
        {
            if (Monitor != null && Monitor.IsDefault == false && value == WindowState.Normal)
            {
                return WindowState.Maximized;
            }
            return value;
        }

        /// <summary>
        /// Occurs when the window state changes.
        /// </summary>
        protected virtual void OnWindowStateChanged()
        {

        }

        /// <summary>
        /// Runs after every WindowState change: restores position when leaving Maximized for
        /// Normal, updates style and resize mode, relayouts unless minimized, mirrors the state to
        /// the other monitor windows, raises the event and records the state.
        /// </summary>
        private void OnWindowStateChanged(WindowState previousState, WindowState newState)
        {
            if (previousState == WindowState.Maximized && newState == WindowState.Normal)
            {
                RestoreWindow();
            }

            // UpdateMaximizedState reads m_previousWindowState, which still holds the old state
            // here because it is updated only near the end of this method.
            UpdateMaximizedState();

            if (WindowState != WindowState.Minimized)
            {
                RefreshLayout();
            }

            // The guard stops propagation loops: a window receiving the state from
            // SetInternalWindowState has m_isApplyingWindowState true, so its own change callback
            // does not push the state back to the others.
            if (!m_isApplyingWindowState && Workspace != null)
            {
                foreach (var monitor in Workspace.Monitors)
                {
                    if (monitor.Window is MonitorWindowBase window)
                    {
                        window.SetInternalWindowState(WindowState);
                    }
                }
            }

            WindowStateChanged?.Invoke(this, EventArgs.Empty);

            // Any state other than Maximized, including Minimized, gets a resizable frame request
            // and, without glass, a normal border.
            if (WindowState != WindowState.Maximized)
            {
                SetResizeMode(ResizeMode.CanResize);

                if (!IsGlassEnabled)
                { 
                    WindowStyle = WindowStyle.SingleBorderWindow;
                }
            }

            // Recorded after all processing so the next change can tell whether it came from
            // Maximized.
            m_previousWindowState = WindowState;

            OnWindowStateChanged();
        }

        /// <summary>
        /// Meant for a title area: a single left click drags the window and a double click toggles
        /// between Normal and Maximized; nothing happens while the window cannot move.
        /// </summary>
        protected void OnWindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CanMoveWindow())
            {
                if (e.ClickCount < 2)
                {
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        ((UIElement)sender).ReleaseMouseCapture();
                        DragMove();
                    }
                }
                else if (e.ChangedButton == MouseButton.Left)
                {
                    var window = Window.GetWindow(this);

                    if (window != null)
                    {
                        if (window.WindowState == WindowState.Normal)
                        {
                            Maximize();
                            e.Handled = true;
                        }
                        else if (window.WindowState == WindowState.Maximized)
                        {
                            Restore();
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releasing the button with the window's top at 0 and the cursor on the top pixel row
        /// maximizes it, unless it is already maximized or in either fullscreen mode.
        /// </summary>
        protected void OnWindowMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (WindowState != WindowState.Maximized && !IsFullscreen && !IsFullscreenVideo && Top == 0)
            {
                var cursor = new POINT();
                WindowsAPI.GetCursorPos(ref cursor);

                if (cursor.Y == 0)
                {
                    WindowState = WindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// Detaches itself first so later initializations do not repeat it, restores saved window
        /// options, binds taskbar auto-hide, honours the ForceFullscreen parameter and registers
        /// option callbacks.
        /// </summary>
        protected virtual void OnWorkspaceInitialized(object sender, InitializedEventArgs e)
        {
            UnsubscribeWorkspace();
            LoadOptions();
            BindIsTaskbarAutoHideProperty();

            var workspacej = Application.Current as WorkspaceApplication;
            if (workspacej != null && workspacej.Parameters.ForceFullscreen == true)
            {
                // Setting ForceFullscreen re-coerces IsFullscreen to true through its change
                // callback.
                ForceFullscreen = true;
            }

            RegisterOptions();
        }

        /// <summary>
        /// Attached only for the default monitor when the application's Wait parameter is positive;
        /// toggling Topmost on and off brings the window to the front once, and the handler removes
        /// itself after the first activation.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            if (Monitor.IsDefault)
            {
                Topmost = true;
                Topmost = false;
            }

            Activated -= OnActivated;
        }

        /// <summary>
        /// Swaps the visible page view: the taskbar re-highlights the active page, the old view is
        /// collapsed but kept, the new view gets the window's DataContext unless its page is an
        /// ICustomPage, and it is added to Canvas on first use.
        /// </summary>
        private void OnActiveViewChanged(FrameworkElement previousView, FrameworkElement newView)
        {
            if (Taskbar != null)
            {
                if (Taskbar is Taskbar.Taskbar taskbarObj)
                {
                    taskbarObj.ShowActivePage();
                }

                if (Taskbar is Taskbar.SimpleTaskbar simpleTaskbarObj)
                {
                    simpleTaskbarObj.ShowActivePage();
                }
            }

            if (previousView != null)
            {
                previousView.Visibility = Visibility.Collapsed;
            }

            // The previously bound view drops the shared DataContext even if it stays in Canvas.
            if (m_bindedView != null)
            {
                m_bindedView.DataContext = null;
                m_bindedView = null;
            }

            if (newView != null)
            {
                var page = Monitor.ActivePage;
                // Custom pages keep their own DataContext; other page views are bound to the
                // monitor context held by this window.
                if (!(page is ICustomPage))
                {
                    m_bindedView = newView;
                    m_bindedView.DataContext = DataContext;
                }

                newView.Visibility = Visibility.Visible;

                // A view is added to Canvas only once; DisconnectView first removes it from any
                // other panel, because an element can have only one parent.
                if (!Canvas.Children.Contains(newView))
                {
                    DisconnectView(newView);
                    Canvas.Children.Add(newView);

                    // The page-to-view entry is recorded only on first insertion and only when the
                    // monitor has an active page.
                    if (page != null && !m_attachedViews.ContainsKey(page))
                    {
                        m_attachedViews.Add(page, newView);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the window handle and DPI ratios, places the window on its screen, gives
        /// non-default monitors a native placement covering their working area, then calls the
        /// virtual OnLoaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            m_hwnd = new WindowInteropHelper(this).Handle;
            var source = PresentationSource.FromVisual(this);
            if (source != null)
            {
                var transformToDevice = source.CompositionTarget?.TransformToDevice;
                if (transformToDevice != null)
                {
                    m_dpiRatioX = transformToDevice.Value.M11;
                    m_dpiRatioY = transformToDevice.Value.M22;
                }
            }

            // An explicit monitor index binds and fills that screen when the index is below the
            // screen count, and the window is maximized in either case.
            if (AssociatedMonitor.HasValue)
            {
                var screens = Screen.AllScreens;
                if (AssociatedMonitor < screens.Length)
                {
                    BindWindowToScreen(screens[AssociatedMonitor.Value], true);
                }

                WindowState = WindowState.Maximized;
            }
            else
            {
                // The default monitor only gets its minimum sizes here; other monitors are also
                // moved and sized onto their screen.
                BindWindowToScreen(Screen, !Monitor.IsDefault);
            }

            // Non-default monitors get a WINDOWPLACEMENT whose normal rectangle is the working
            // area and whose maximized position is its top-left corner, so restoring or maximizing
            // stays on that screen.
            if (!Monitor.IsDefault)
            {             
                var workingArea = Screen.WorkingArea;
                var windowPosition = new WINDOWPLACEMENT
                {
                    length = (uint)Marshal.SizeOf(typeof(WINDOWPLACEMENT)),
                    rcNormalPosition = new RECT(workingArea.Left, workingArea.Top, workingArea.Right, workingArea.Bottom),
                    ptMaxPosition = new POINT(workingArea.Left, workingArea.Top),
                    showCmd = 8u
                };
                
                WindowsAPI.SetWindowPlacement(m_hwnd, ref windowPosition);

                Action setScreens = () => BindWindowToScreen(Screen, !Monitor.IsDefault);
                // Binding again is queued on the dispatcher so it runs after the placement and the
                // rest of the current load processing.
                Dispatcher.BeginInvoke(setScreens);
            }

            OnLoaded();
        }

        /// <summary>
        /// For every removed page that had a view in Canvas, the view is taken out of its panel and
        /// the mapping dropped; pages without a stored view are ignored.
        /// </summary>
        private void OnMonitorPageRemoved(object sender, PageRemovedEventArgs e)
        {
            foreach (IPage page in e.Pages)
            {
                if (m_attachedViews.TryGetValue(page, out var view))
                {
                    DisconnectView(view);
                    m_attachedViews.Remove(page);
                }
            }
        }

        protected virtual void OnNotificationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Registered for the Visuals options TaskbarDockPosition and TaskbarAutoHide; either
        /// change only relayouts.
        /// </summary>
        private void OnPropertyTaskbarOptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RefreshLayout();
        }

        private void OnShowTilesOnlyChanged()
        {
            RefreshLayout();
        }

        /// <summary>
        /// Installs WindowProc on the native window and, for non-default monitors, sets
        /// GWL_HWNDPARENT to the active monitor window's handle, making that window the owner so
        /// this one stays above it in z-order.
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var wih = new WindowInteropHelper(this);

            var hwnd = wih.Handle;
            var hWndSource = HwndSource.FromHwnd(hwnd);
            if (hWndSource != null)
            {
                hWndSource.AddHook(WindowProc);
                if (!Monitor.IsDefault)
                {
                    var mainHwnd = Workspace.ActiveMonitor.Window.GetHandle();
                    WindowsAPI.SetWindowLong(hwnd, (int)WindowLongParam.GWL_HWNDPARENT, mainHwnd.ToInt32());
                }
            }
        }

        #region Public

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public PinnablePopup GetPinnablePopup(Guid uniqueId)
        {
            if (m_pinnablePopups.ContainsKey(uniqueId))
            {
                return m_pinnablePopups[uniqueId];
            }

            return null;
        }

        public ImageSource GetScreenshot()
        {
            return GetScreenshot(RenderSize);
        }

        /// <summary>
        /// Renders the window at its current RenderSize at 96 DPI, then scales the bitmap by the
        /// ratio of the size returned by DrawUtil to the bitmap size; if that size is 400x225 for a
        /// 1600x900 render, both factors are 0.25. The result is frozen, so it can be used from
        /// other threads.
        /// </summary>
        public virtual ImageSource GetScreenshot(Size desiredSize)
        {
            var renderSize = RenderSize;
            var bitmap = new RenderTargetBitmap((int)renderSize.Width, (int)renderSize.Height, 96, 96, PixelFormats.Default);
            bitmap.Render(this);

            var bitmapSize = new Size(bitmap.Width, bitmap.Height);
            var scaledSize = DrawUtil.SizeRectWithConstantAspectRatio(bitmapSize, desiredSize);

            var screenshot = new TransformedBitmap(bitmap, new ScaleTransform(scaledSize.Width / bitmap.Width, scaledSize.Height / bitmap.Height, 0, 0));
            screenshot.Freeze();
            return screenshot;
        }

        public virtual void HideHomePage()
        {
        }

        /// <summary>
        /// Must run before the window loads: validates arguments, stores workspace, monitor and
        /// screen, subscribes to events, reads launch parameters, sets minimum sizes and creates
        /// the property bindings.
        /// </summary>
        public virtual void Initialize(Lantedor.Workspace.IWorkspace workspace, IMonitor monitor, Screen screen)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Guard.ArgumentNotNull(monitor, nameof(monitor));
            Guard.ArgumentNotNull(screen, nameof(screen));

            Workspace = (IWorkspace)workspace;
            Monitor = monitor;
            Screen = screen;
            // The screen's hash code is turned into the handle that GetScreenInfo passes to
            // GetMonitorInfo; if that call fails, GetScreenInfo returns empty rectangles.
            m_monitorPtr = new IntPtr(screen.GetHashCode());
            Proxy = Workspace.Proxy;
            // The monitor context becomes the source for the ActivePage.* bindings made below.
            DataContext = monitor.Context;

            SubscribeWorkspace();
            SubscribeMonitor();

            // Only the default monitor shows a taskbar button.
            ShowInTaskbar = monitor.IsDefault;

            var application = Application.Current as WorkspaceApplication;
            if (application != null)
            {
                // Launch size and monitor parameters apply only when fullscreen is not forced.
                if (!application.Parameters.ForceFullscreen.GetValueOrDefault(false))
                {
                    if (application.Parameters.Monitor.HasValue)
                    {
                        AssociatedMonitor = application.Parameters.Monitor.Value;
                    }

                    // A value double.Parse cannot read is ignored; if the width parses but the
                    // height does not, the width is kept and only the height keeps its default.
                    try
                    {
                        if (!string.IsNullOrEmpty(application.Parameters.InitialWidth))
                        {
                            Width = double.Parse(application.Parameters.InitialWidth);
                            // The flags make LoadOptions keep these sizes and skip restoring the
                            // saved multi-monitor flag and window state.
                            m_wasWidthSet = true;
                        }

                        if (!string.IsNullOrEmpty(application.Parameters.InitialHeight))
                        {
                            Height = double.Parse(application.Parameters.InitialHeight);
                            m_wasHeightSet = true;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (Monitor.IsDefault && application.Parameters.Wait > 0)
                {
                    Activated += OnActivated;
                }
            }

            // Without an explicit monitor, only minimum sizes are set now; moving onto the screen
            // waits for the Loaded handler, since there is no window handle yet.
            if (!AssociatedMonitor.HasValue)
            {
                BindWindowToScreen(screen, false);
            }

            // ActiveView and ShowTilesOnly bind to the DataContext set above, IsFullscreen to the
            // workspace's IsMultipleMonitor.
            BindActiveViewProperty();
            BindIsFullscreenProperty();
            BindShowTilesOnly();

            HasNoMinSize = Workspace.MonitorHasNoMinSize;

            var config = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (config != null)
            {
                // The ratio viewbox is enabled only when configuration asks for it and the monitor
                // has no minimum size.
                EnableRatioViewbox = config.Presentation.EnableRatioViewbox && HasNoMinSize;
            }
        }

        /// <summary>
        /// Also records Maximized as the state that ApplyWindowStyle(true) returns to after
        /// fullscreen and that SaveOptions stores while fullscreen.
        /// </summary>
        public void Maximize()
        {
            WindowState = WindowState.Maximized;
            m_windowState = WindowState.Maximized;
        }

        public void Minimize()
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Removes the first notification with this id and returns immediately, so the enumeration
        /// is not continued over the modified collection; false means no notification matched.
        /// </summary>
        public virtual bool RemoveNotification(Guid notificationId)
        {
            foreach (var notification in m_notifications)
            {
                if (notification.Id == notificationId)
                {
                    m_notifications.Remove(notification);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only relayouts; the popup stays in the dictionary, so it leaves the docked area only if
        /// its IsPinned is already false.
        /// </summary>
        public void RemovePinnedPopup(PinnablePopup popup)
        {
            UpdatePinnedLayout();
        }

        /// <summary>
        /// In multi-monitor mode, restoring means turning IsMultipleMonitor off, which reaches
        /// IsFullscreen through its binding and restores the pre-fullscreen state; otherwise the
        /// window and the recorded state become Normal.
        /// </summary>
        public void Restore()
        {
            if (Workspace != null && Workspace.IsMultipleMonitor)
            {
                Workspace.IsMultipleMonitor = false;
            }
            else
            {
                WindowState = WindowState.Normal;
                m_windowState = WindowState.Normal;
            }
        }

        public void ShowHomePage()
        {
            ShowHomePage(HomePageSection.Tasks);
        }

        public virtual void ShowHomePage(HomePageSection section)
        { }

        public virtual void ShowPinnedPopup(PinnablePopup popup)
        {
        }

        /// <summary>
        /// Exposes the glass margin that UpdateGlassWindowFrame last computed.
        /// </summary>
        internal Thickness GetGlasshMargin()
        {
            return GlassMargin;
        }

        #endregion
        #region Private/Protected/Internal

        /// <summary>
        /// Moving is blocked in both fullscreen modes and in remote configuration; PerformDragMove
        /// and the title mouse handler both check it.
        /// </summary>
        protected virtual bool CanMoveWindow()
        {
            return !IsFullscreen && !IsFullscreenVideo && !IsRemoteConfig;
        }

        /// <summary>
        /// Both rectangles are Rect.Empty and the result is false when no monitor handle is set or
        /// GetMonitorInfo fails; otherwise they hold the monitor and working-area rectangles in
        /// device pixels.
        /// </summary>
        protected bool GetScreenInfo(out Rect bounds, out Rect workingArea)
        {
            bounds = Rect.Empty;
            workingArea = Rect.Empty;

            if (m_monitorPtr != IntPtr.Zero)
            {
                var mi = new MONITORINFO();
                if (WindowsAPI.GetMonitorInfo(m_monitorPtr, mi))
                {
                    var monitor = mi.rcMonitor.Rect;
                    bounds = new Rect(monitor.X, monitor.Y, monitor.Width, monitor.Height);

                    var work = mi.rcWork.Rect;
                    workingArea = new Rect(work.X, work.Y, work.Width, work.Height);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// While ForceFullscreen is set every value becomes true; otherwise the bound value passes
        /// through.
        /// </summary>
        protected bool OnIsFullscreenCoerceValue(bool booleanValue)
        {
            if (ForceFullscreen)
            {
                return true;
            }

            return booleanValue;
        }

        protected virtual void RefreshLayout()
        {
        }

        /// <summary>
        /// Only the default monitor without an explicit monitor index writes the "Window" options,
        /// and nothing is written when that options extension is missing.
        /// </summary>
        protected virtual void SaveOptions()
        {
            if (Monitor.IsDefault && AssociatedMonitor == null)
            {
                var windowOptions = Workspace.Options["Window"];
                if (windowOptions != null)
                {
                    windowOptions["IsMultipleMonitor"] = IsFullscreen;

                    // Fullscreen and minimized states are not stored as such; the last recorded
                    // normal or maximized state is saved instead.
                    if (IsFullscreen || WindowState == WindowState.Minimized)
                    {
                        windowOptions["WindowState"] = m_windowState;
                    }
                    else
                    {
                        windowOptions["WindowState"] = WindowState;
                    }

                    // Unless the window is plainly Normal, live geometry is not the user's window,
                    // so the bounds recorded by SaveSizeAndPosition or LoadOptions are saved.
                    if (IsFullscreen || WindowState != WindowState.Normal)
                    {
                        windowOptions["WindowLeft"] = m_windowLeft;
                        windowOptions["WindowTop"] = m_windowTop;
                        windowOptions["WindowHeight"] = m_windowHeight;
                        windowOptions["WindowWidth"] = m_windowWidth;
                    }
                    else
                    {
                        windowOptions["WindowLeft"] = Left;
                        windowOptions["WindowTop"] = Top;
                        windowOptions["WindowHeight"] = Height;
                        windowOptions["WindowWidth"] = Width;
                    }
                }
            }
        }

        /// <summary>
        /// Last normal-state bounds in WPF units, recorded after user moves and by LoadOptions;
        /// SaveOptions writes them and RestoreWindow moves back to them.
        /// </summary>
        private double m_windowHeight;
        private double m_windowLeft;
        private WindowState m_windowState;
        /// <summary>
        /// State to return to when fullscreen video ends, captured by SetWindowToFullscreenVideo.
        /// </summary>
        private WindowState m_windowStateBeforeFullScreenVideo;
        private double m_windowTop;
        private double m_windowWidth;
        /// <summary>
        /// True only while SetInternalWindowState assigns a state pushed from another monitor
        /// window, which stops OnWindowStateChanged from pushing it on again.
        /// </summary>
        private bool m_isApplyingWindowState;

        private IntPtr m_monitorPtr;
        /// <summary>
        /// Updated at the end of OnWindowStateChanged and read by UpdateMaximizedState during the
        /// next change.
        /// </summary>
        private WindowState m_previousWindowState;
        /// <summary>
        /// Screen under the window when fullscreen began, used by ApplyWindowStyle to return a
        /// maximized window there.
        /// </summary>
        private Screen m_screenBeforeFullscreen;
        //Temporary variables used to avoid infinite loop in some cases
        private bool m_settingToFullscreen;

        /// <summary>
        /// Native window handle, zero until the Loaded handler runs.
        /// </summary>
        private IntPtr m_hwnd;
        private bool m_wasHeightSet;
        private bool m_wasWidthSet;

        /// <summary>
        /// Applies a state pushed from another monitor window; Normal is accepted only by the
        /// default monitor, so secondary monitors ignore it and remain maximized.
        /// </summary>
        private void SetInternalWindowState(WindowState windowState)
        {
            if (Monitor == null || Monitor.IsDefault || windowState != WindowState.Normal)
            {
                try
                {
                    // The flag is cleared in finally so a failed assignment cannot leave
                    // propagation switched off.
                    m_isApplyingWindowState = true;
                    WindowState = windowState;
                    if (!Monitor.IsDefault && windowState == WindowState.Maximized)
                        RestoreWindow();
                }
                finally
                {
                    m_isApplyingWindowState = false;
                }
            }
        }        

        /// <summary>
        /// Non-default monitors and maximized windows can never be resized: any request becomes
        /// CanMinimize, so CanResize on a maximized window yields CanMinimize.
        /// </summary>
        protected void SetResizeMode(ResizeMode resizeMode)
        {
            // Only make the app full screen if the window is the default one(main window).
            if ((Monitor != null && !Monitor.IsDefault) || WindowState == WindowState.Maximized)
            {
                resizeMode = ResizeMode.CanMinimize;
            }

            ResizeMode = resizeMode;
        }

        /// <summary>
        /// Enters fullscreen on the window's own screen: records the current screen, drops to
        /// Normal, fills the screen with SetWindowPos and maximizes.
        /// </summary>
        protected virtual void SetWindowToFullScreen()
        {
            // Setting WindowState raises SIZE messages, and WindowProc calls back into this method
            // for them while fullscreen; the flag makes those nested calls return at once.
            if (m_settingToFullscreen)
                return;

            try
            {
                m_settingToFullscreen = true;
                Rect bounds;
                Rect workingArea;
                GetScreenInfo(out bounds, out workingArea);

                WindowInteropHelper helper = new WindowInteropHelper(this);
                IntPtr hwnd = helper.EnsureHandle();
                // Kept so ApplyWindowStyle can return a maximized window to this screen on leaving
                // fullscreen.
                m_screenBeforeFullscreen = Screen.FromHandle(hwnd);

                // Dropping to Normal first makes the Maximized assignment below a real state
                // change, so the change callbacks and native maximize run again on the filled
                // screen.
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }

                BindWindowToScreen(Screen, true);
                WindowState = WindowState.Maximized;

                // With an explicit monitor index the resize mode is left unchanged.
                if (!AssociatedMonitor.HasValue)
                {
                    SetResizeMode(ResizeMode.NoResize);
                }

                if (IsGlassEnabled == false)
                {
                    WindowStyle = WindowStyle.None;
                }
            }
            catch (Exception e)
            {
                // Failures are traced through the diagnostic service when one is available and
                // never rethrown; the guard is still released in finally.
                Workspace?.Services.Get<IDiagnosticService>()?.Trace("Error occured while during SetWindowToFullScreen", e);
            }
            finally
            {
                m_settingToFullscreen = false;
            }

        }

        /// <summary>
        /// Only page removal is observed, so views of removed pages can leave Canvas.
        /// </summary>
        protected virtual void SubscribeMonitor()
        {
            if (Monitor != null)
            {
                Monitor.Pages.PageRemoved += OnMonitorPageRemoved;
            }
        }

        protected virtual void UnsubscribeMonitor()
        {
            if (Monitor != null)
            {
                Monitor.Pages.PageRemoved -= OnMonitorPageRemoved;
            }
        }

        /// <summary>
        /// Queued on the dispatcher at default priority, so pending layout runs before the margins
        /// are measured.
        /// </summary>
        protected void AsyncUpdateGlassWindowFrame(FrameworkElement mainCanvas)
        {
            Dispatcher.BeginInvoke((Action)(() => UpdateGlassWindowFrame(mainCanvas)));
        }

        /// <summary>
        /// Sets the glass margin to the distance in device pixels from each client-area edge to the
        /// main canvas; it is skipped when the canvas is missing, hidden, not loaded or the window
        /// is minimized.
        /// </summary>
        protected void UpdateGlassWindowFrame(FrameworkElement mainCanvas)
        {
            if ((mainCanvas != null) && mainCanvas.IsVisible && mainCanvas.IsLoaded && (WindowState != WindowState.Minimized))
            {
                mainCanvas.UpdateLayout();

                var mainCanvasMin = mainCanvas.PointToScreen(new Point(0, 0));
                var mainCanvasMax = mainCanvas.PointToScreen(new Point(mainCanvas.ActualWidth, mainCanvas.ActualHeight));

                var mainCanvasMinLocal = PointFromScreen(mainCanvasMin);
                var mainCanvasMaxLocal = PointFromScreen(mainCanvasMax);

                var clientArea = new RECT();
                WindowsAPI.GetClientRect(m_hwnd, ref clientArea);

                // The initial 8 on every side is overwritten by the four assignments below.
                var margin = new Thickness(8);
                // Example at ratio 1: a canvas from local (10,40) to (790,590) in an 800x600
                // client area gives Left 10, Top 40, Right 10, Bottom 10.
                margin.Left = (clientArea.left + (mainCanvasMinLocal.X * m_dpiRatioX));
                margin.Top = (clientArea.top + (mainCanvasMinLocal.Y * m_dpiRatioY));
                margin.Right = (clientArea.right - (mainCanvasMaxLocal.X * m_dpiRatioX));
                margin.Bottom = (clientArea.bottom - (mainCanvasMaxLocal.Y * m_dpiRatioY));

                // In a normal, non-fullscreen window each side grows by one pixel and is clamped
                // at zero, so the example above becomes 11, 41, 11, 11.
                if (IsFullscreen == false && WindowState == WindowState.Normal)
                {
                    margin.Left = Math.Max(0, margin.Left + 1);
                    margin.Right = Math.Max(0, margin.Right + 1);
                    margin.Top = Math.Max(0, margin.Top + 1);
                    margin.Bottom = Math.Max(0, margin.Bottom + 1);
                }

                GlassMargin = margin;
                OnGlassWindowFrameUpdated();
                WindowsAPI.RedrawWindow(m_hwnd, IntPtr.Zero, IntPtr.Zero, 1u);
            }

            // Cleared even when the update was skipped, so a pending request from a size/move loop
            // is not repeated.
            m_updateGlassWindowFrame = false;
        }

        /// <summary>
        /// Maximized and minimized windows lose resizing and, without glass, their border; a Normal
        /// window gets its border back and, when coming from Maximized, resizing too.
        /// </summary>
        protected virtual void UpdateMaximizedState()
        {
            if (WindowState != WindowState.Normal)
            {
                SetResizeMode(ResizeMode.CanMinimize);

                if (IsGlassEnabled == false)
                {
                    WindowStyle = WindowStyle.None;
                }
            }
            else
            {
                if (IsGlassEnabled == false)
                {
                    WindowStyle = WindowStyle.SingleBorderWindow;
                }
            }

            var previousMaximized = m_previousWindowState == WindowState.Maximized;
            if (previousMaximized && WindowState == WindowState.Normal)
            {
                SetResizeMode(ResizeMode.CanResize);
            }
        }

        #endregion
        #region Delegates

        /// <summary>
        /// Each static callback checks that the target is a MonitorWindowBase and forwards to the
        /// matching instance method.
        /// </summary>
        private static void OnPropertyActiveViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnActiveViewChanged(e.OldValue as FrameworkElement, e.NewValue as FrameworkElement);
            }
        }

        private static void OnPropertyFadingMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnFadingMessageChanged();
            }
        }

        private static void OnPropertyForceFullscreenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnForceFullscreenChanged();
            }
        }

        private static void OnPropertyHasNoMinSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnHasNoMinSizeChanged();
            }
        }

        private static void OnPropertyIsFullscreenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnIsFullscreenChanged();
            }
        }

        private static void OnPropertyIsFullscreenVideoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnIsFullscreenVideoChanged();
            }
        }

        private static void OnPropertyShowTilesOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnShowTilesOnlyChanged();
            }
        }

        /// <summary>
        /// Values that are not a WindowState, or owners of another type, are returned unchanged.
        /// </summary>
        private static object OnPropertyWindowStateCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is MonitorWindowBase window && baseValue is WindowState windowState)
            {
                return window.OnWindowStateCoerceValue(windowState);
            }

            return baseValue;
        }

        private static void OnPropertyWindowStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MonitorWindowBase window)
            {
                window.OnWindowStateChanged((WindowState)e.OldValue, (WindowState)e.NewValue);
            }
        }

        private static object OnPropertyIsFullscreenCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is MonitorWindowBase window && baseValue is bool booleanValue)
            {
                return window.OnIsFullscreenCoerceValue(booleanValue);
            }

            return baseValue;
        }

        /// <summary>
        /// Native message hook: supplies min/max sizes, tracks size/move loops to record bounds and
        /// refresh the glass frame, and reapplies fullscreen on certain SIZE messages; it always
        /// returns zero.
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch ((Msg)msg)
            {
                case Msg.GETMINMAXINFO:
                    WmGetMinMaxInfo(hwnd, lParam);
                    // Marked handled so that WPF does not process the message after the structure
                    // has been filled here.
                    handled = true;
                    break;
                case Msg.ENTERSIZEMOVE:
                    // Only a window already smaller than the screen minimum requests a glass frame
                    // update when the move or resize loop ends.
                    if (ActualWidth < ScreenMinimumWidth || ActualHeight < ScreenMinimumHeight)
                    {
                        m_updateGlassWindowFrame = true;
                    }
                    break;
                case Msg.EXITSIZEMOVE:
                    // After a user move or resize, bounds are recorded unless the window is
                    // maximized; SaveSizeAndPosition records them only for a Normal default
                    // monitor.
                    if (WindowState != WindowState.Maximized)
                    {
                        SaveSizeAndPosition();
                    }
                    if (m_updateGlassWindowFrame)
                    {
                        UpdateGlassWindowFrame(MasterGrid);
                    }
                    break;
                case Msg.SIZE:
                    // While fullscreen, a SIZE message whose wParam is zero reapplies fullscreen;
                    // the m_settingToFullscreen guard covers messages raised from inside
                    // SetWindowToFullScreen.
                    if (wParam.ToInt32() == 0 && IsFullscreen)
                    {
                        SetWindowToFullScreen();
                        handled = true;
                    }
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Fills MINMAXINFO for this window: maximized position and size come from the chosen
        /// monitor's working area, capped by the primary monitor's size, and the minimum track size
        /// comes from the screen minimums.
        /// </summary>
        private void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            var mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            var placement = new WINDOWPLACEMENT();
            placement.length = (uint)Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            WindowsAPI.GetWindowPlacement(hwnd, ref placement);

            IntPtr monitor;
            // Secondary monitors, and fullscreen windows that are not yet maximized, use the
            // handle built from the bound Screen; otherwise the monitor nearest the window is
            // used.
            if (((WindowState != WindowState.Maximized && Screen != null && IsFullscreen) || Monitor?.IsDefault == false))
            {
                monitor = new IntPtr(Screen.GetHashCode());
            }
            else
            {
                monitor = WindowsAPI.MonitorFromWindow(hwnd, MonitorFromWindow.DEFAULTTONEAREST);
            }

            var primaryMonitor = new IntPtr(Screen.PrimaryScreen.GetHashCode());

            if (monitor != IntPtr.Zero)
            {
                var monitorInfo = new MONITORINFO();
                WindowsAPI.GetMonitorInfo(monitor, monitorInfo);
                var primaryMonitorInfo = new MONITORINFO();
                WindowsAPI.GetMonitorInfo(primaryMonitor, primaryMonitorInfo);
                var workingArea = monitorInfo.rcWork;
                var monitorArea = monitorInfo.rcMonitor;

                // Fullscreen with WindowOverTaskbar maximizes over the whole monitor instead of
                // its working area.
                if (WindowOverTaskbar && IsFullscreen)
                    workingArea = monitorArea;

                // The maximized position is relative to the monitor: a 40-pixel taskbar at the top
                // gives (0, 40).
                mmi.ptMaxPosition.X = Math.Abs(workingArea.left - monitorArea.left);
                mmi.ptMaxPosition.Y = Math.Abs(workingArea.top - monitorArea.top);

                var monitorAreaOld = primaryMonitorInfo.rcMonitor;
                var monitorWidth = Math.Abs(monitorAreaOld.right - monitorAreaOld.left);
                var monitorHeight = Math.Abs(monitorAreaOld.bottom - monitorAreaOld.top);

                var workingWidth = Math.Abs(workingArea.right - workingArea.left);
                var workingHeight = Math.Abs(workingArea.bottom - workingArea.top);

                // The primary monitor's size replaces the working-area size only when the working
                // area is larger in both directions: a 2560x1400 area under a 1920x1080 primary
                // gives 1920x1080, while 1920x1040 stays 1920x1040.
                if (workingWidth > monitorWidth && workingHeight > monitorHeight)
                {
                    //Set the Window size to height of screen with task bar space.
                    mmi.ptMaxSize.X = monitorWidth;
                    mmi.ptMaxSize.Y = monitorHeight;
                }
                else
                {
                    //Set the Window size to height of screen after excluding task bar space.
                    mmi.ptMaxSize.X = workingWidth;
                    mmi.ptMaxSize.Y = workingHeight;
                }

                // With HasNoMinSize the system default minimum tracking size is kept.
                if (!HasNoMinSize)
                {
                    //Min Size of window is configurable by HasMinSize
                    mmi.ptMinTrackSize.X = ScreenMinimumWidth;
                    mmi.ptMinTrackSize.Y = ScreenMinimumHeight;
                }
            }

            // The modified structure is copied back into the message buffer for the system to
            // read.
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// Entering video fullscreen maximizes and strips the frame; leaving it restores the state
        /// captured on entry, which defaults to Normal if video fullscreen was never entered.
        /// </summary>
        private void ApplyFullScreenVideo(bool isFullScreenVideo)
        {
            if (isFullScreenVideo)
            {
                SetWindowToFullscreenVideo();
                return;
            }

            WindowState = m_windowStateBeforeFullScreenVideo;
        }

        /// <summary>
        /// The path is resolved against DataContext, the monitor context set in Initialize.
        /// </summary>
        private void BindActiveViewProperty()
        {
            var binding = new Binding();
            binding.Path = new PropertyPath("ActivePage.View");
            binding.Mode = BindingMode.OneWay;
            SetBinding(ActiveViewProperty, binding);
        }

        /// <summary>
        /// IsFullscreen follows the workspace's IsMultipleMonitor one-way; a local SetValue on
        /// IsFullscreen would replace this binding.
        /// </summary>
        private void BindIsFullscreenProperty()
        {
            var binding = new Binding();
            binding.Source = Workspace;
            binding.Path = new PropertyPath(Lantedor.Workspace.Workspace.IsMultipleMonitorProperty);
            binding.Mode = BindingMode.OneWay;
            SetBinding(IsFullscreenProperty, binding);
        }

        /// <summary>
        /// Taskbar auto-hide is computed by MultiBooleanOrConverter from the Visuals
        /// TaskbarAutoHide option, when present, and from the active page's IsFullscreenVideo and
        /// ShowTilesOnly.
        /// </summary>
        private void BindIsTaskbarAutoHideProperty()
        {
            var multiBinding = new MultiBinding();
            multiBinding.Converter = new MultiBooleanOrConverter();
            multiBinding.Mode = BindingMode.OneWay;

            // When the Visuals extension or its TaskbarAutoHide property is missing, only the two
            // page bindings feed the converter.
            var visualsOptionsExtension = Workspace.Options["Visuals"];
            if (visualsOptionsExtension != null)
            {
                var dependencyProperty = visualsOptionsExtension.GetDependencyProperty("TaskbarAutoHide");
                if (dependencyProperty != null)
                {
                    var taskbarIsAutoHideInOptions = new Binding();
                    taskbarIsAutoHideInOptions.Source = visualsOptionsExtension;
                    taskbarIsAutoHideInOptions.Path = new PropertyPath(dependencyProperty);
                    taskbarIsAutoHideInOptions.Mode = BindingMode.OneWay;
                    multiBinding.Bindings.Add(taskbarIsAutoHideInOptions);
                }
            }

            var isFullscreenVideo = new Binding();
            isFullscreenVideo.Path = new PropertyPath("ActivePage.IsFullscreenVideo");
            isFullscreenVideo.Mode = BindingMode.OneWay;
            multiBinding.Bindings.Add(isFullscreenVideo);

            var showTilesOnly = new Binding();
            showTilesOnly.Path = new PropertyPath("ActivePage.ShowTilesOnly");
            showTilesOnly.Mode = BindingMode.OneWay;
            multiBinding.Bindings.Add(showTilesOnly);

            SetBinding(IsTaskbarAutoHideProperty, multiBinding);
        }

        private void BindShowTilesOnly()
        {
            var binding = new Binding();
            binding.Path = new PropertyPath("ActivePage.ShowTilesOnly");
            binding.Mode = BindingMode.OneWay;
            SetBinding(ShowTilesOnlyProperty, binding);
        }

        /// <summary>
        /// Removes a view from its parent panel; a null view or a parent that is not a Panel is
        /// left alone.
        /// </summary>
        private void DisconnectView(FrameworkElement view)
        {
            if (view == null)
            {
                return;
            }

            var panel = view.Parent as Panel;
            if (panel == null)
            {
                return;
            }

            // With fast layout switching, TreeWalkHacking is deactivated around the removal, and
            // finally reactivates it even if the removal throws.
            if (SharedComponent.AllowFastLayoutSwitching)
            {
                try
                {
                    TreeWalkHacking.Deactivate();
                    panel.Children.Remove(view);
                }
                finally
                {
                    TreeWalkHacking.Reactivate();
                }
            }
            else
            {
                panel.Children.Remove(view);
            }
        }

        /// <summary>
        /// Restores saved window geometry and state for the default monitor only; explicit monitor
        /// indexes and remote configuration skip it. The four geometry values must be stored as
        /// doubles, or the casts throw.
        /// </summary>
        private void LoadOptions()
        {
            if (!Monitor.IsDefault || AssociatedMonitor != null || IsRemoteConfig)
            {
                return;
            }

            var windowOptions = Workspace.Options["Window"];
            if (windowOptions != null)
            {
                var width = (double)windowOptions["WindowWidth"];
                var height = (double)windowOptions["WindowHeight"];
                var left = (double)windowOptions["WindowLeft"];
                var top = (double)windowOptions["WindowTop"];
                var screens = Screen.AllScreens;

                // Check if this position is within the bounds of at least one connected monitor.
                // If not, center it on the current working area.
                if (screens.All(screen => !screen.Bounds.Contains((int)(left * m_dpiRatioX), (int)(top * m_dpiRatioY))))
                {
                    Rect bounds;
                    Rect workingArea;
                    GetScreenInfo(out bounds, out workingArea);
                    if (!workingArea.IsEmpty)
                    {
                        // Centring example: a 1920x1040 working area and a 1200x800 window at
                        // ratio 1 give left 360 and top 120.
                        left = (workingArea.Width / 2d - width / 2d) * m_dpiRatioX;
                        top = (workingArea.Height / 2d - height / 2d) * m_dpiRatioY;
                    }
                }

                m_windowLeft = left;
                m_windowTop = top;
                // Sizes given on the command line override the saved ones.
                m_windowHeight = m_wasHeightSet ? Height : height;
                m_windowWidth = m_wasWidthSet ? Width : width;
                // The native call takes device pixels, so every WPF-unit value is multiplied by
                // the DPI ratio first.
                WindowsAPI.SetWindowPos(m_hwnd, IntPtr.Zero, (int)(m_windowLeft * m_dpiRatioX), (int)(m_windowTop * m_dpiRatioY), (int)(m_windowWidth * m_dpiRatioX), (int)(m_windowHeight * m_dpiRatioY), 16u);

                // The saved multi-monitor flag and window state are restored only when neither
                // launch size was given.
                if (!m_wasHeightSet && !m_wasWidthSet)
                {
                    Workspace.IsMultipleMonitor = (bool)windowOptions["IsMultipleMonitor"];
                    WindowState = (WindowState)windowOptions["WindowState"];
                }

            }
        }

        /// <summary>
        /// Drag moves started by the base window are dropped in fullscreen, fullscreen video and
        /// remote configuration.
        /// </summary>
        protected override void PerformDragMove()
        {
            if (CanMoveWindow())
            {
                base.PerformDragMove();
            }
        }

        /// <summary>
        /// Relayouts when the taskbar dock position or auto-hide option changes; called from
        /// SubscribeWorkspace if the workspace is already initialized and again from
        /// OnWorkspaceInitialized.
        /// </summary>
        private void RegisterOptions()
        {
            var visualsOptionsExtension = Workspace.Options["Visuals"];
            if (visualsOptionsExtension != null)
            {
                visualsOptionsExtension.RegisterPropertyChangedCallback("TaskbarDockPosition", OnPropertyTaskbarOptionsChanged);
                visualsOptionsExtension.RegisterPropertyChangedCallback("TaskbarAutoHide", OnPropertyTaskbarOptionsChanged);
            }
        }

        /// <summary>
        /// Runs after leaving Maximized for Normal: for the default monitor outside fullscreen, it
        /// returns to the recorded bounds or centres the window when those bounds are off every
        /// screen, then adjusts resize mode.
        /// </summary>
        private void RestoreWindow()
        {
            // Position was set with out-of-bounds coordinates while leaving fullscreen. Center window.
            if (Monitor.IsDefault && AssociatedMonitor == null && !IsFullscreen)
            {
                if (WindowState != WindowState.Maximized || WindowStyle == WindowStyle.None)
                {
                    Rect bounds;
                    Rect workingArea;
                    GetScreenInfo(out bounds, out workingArea);

                    if (!workingArea.IsEmpty)
                    {
                        // The recorded corner is tested in device pixels; when it is on no screen
                        // the window is centred on the working area, otherwise recorded position
                        // and size are applied through SetWindowPos.
                        if (Screen.AllScreens.All(screen => !screen.Bounds.Contains((int)(m_windowLeft * m_dpiRatioX), (int)(m_windowTop * m_dpiRatioY))))
                        {
                            Left = (workingArea.Width / 2d - Width / 2d) * m_dpiRatioX;
                            Top = (workingArea.Height / 2d - Height / 2d) * m_dpiRatioY;
                        }
                        else
                        {
                            WindowsAPI.SetWindowPos(m_hwnd, IntPtr.Zero, (int)(m_windowLeft * m_dpiRatioX), (int)(m_windowTop * m_dpiRatioY), (int)(m_windowWidth * m_dpiRatioX), (int)(m_windowHeight * m_dpiRatioY), 16u);
                        }
                    }

                    if (WindowState == WindowState.Normal)
                    {
                        SetResizeMode(ResizeMode.CanResize);
                    }
                    else
                    {
                        SetResizeMode(ResizeMode.CanMinimize);
                    }
                }
            }
        }

        /// <summary>
        /// Only a Normal default monitor records bounds, so maximized, minimized and secondary
        /// windows never overwrite the saved normal geometry.
        /// </summary>
        private void SaveSizeAndPosition()
        {
            if (Monitor != null && Monitor.IsDefault)
            {
                if (WindowState == WindowState.Normal)
                {
                    m_windowState = WindowState;
                    m_windowWidth = Width;
                    m_windowHeight = Height;
                    m_windowLeft = Left;
                    m_windowTop = Top;
                }
            }
        }

        /// <summary>
        /// Records the current state for ApplyFullScreenVideo to return to, maximizes, and without
        /// glass removes the border.
        /// </summary>
        private void SetWindowToFullscreenVideo()
        {
            SetResizeMode(ResizeMode.CanMinimize);
            m_windowStateBeforeFullScreenVideo = WindowState;
            WindowState = WindowState.Maximized;

            if (IsGlassEnabled == false)
            {
                WindowStyle = WindowStyle.None;
            }
        }

        /// <summary>
        /// Listens for workspace initialization; when the workspace is already initialized, option
        /// callbacks are registered at once, and OnWorkspaceInitialized only runs on a later
        /// Initialized event.
        /// </summary>
        private void SubscribeWorkspace()
        {
            if (Workspace != null)
            {
                Workspace.Initialized += OnWorkspaceInitialized;

                if (Workspace.IsInitialized)
                {
                    RegisterOptions();
                }
            }
        }

        private void UnsubscribeWorkspace()
        {
            if (Workspace != null)
            {
                Workspace.Initialized -= OnWorkspaceInitialized;
            }
        }

        /// <summary>
        /// Rebuilds the docked area from scratch: no pinned popup unpins the pane, one popup goes
        /// straight into DockedContent, and several popups each get a tab.
        /// </summary>
        private void UpdatePinnedLayout()
        {
            // Tab contents are cleared before the items so every popup leaves its old TabItem and
            // can be given a new parent below.
            foreach (var tabItem in DockedTabs.Items.OfType<TabItem>())
            {
                tabItem.Content = null;
            }

            DockedTabs.Items.Clear();

            // The first child of DockedContent is kept; only popups added after it are removed.
            if (DockedContent.Children.Count > 1)
            {
                DockedContent.Children.RemoveRange(1, DockedContent.Children.Count - 1);
            }

            ActivePinnedContent = Guid.Empty;

            var popups = PinnedPopups;
            DockedTabs.Visibility = Visibility.Collapsed;
            DockablePane.IsPinned = popups.Count > 0;

            if (popups.Count == 1)
            {
                var popup = popups.First();

                DockedContent.Children.Add(popup);
                ActivePinnedContent = popup.UniqueId;
            }
            else if (popups.Count > 1)
            {
                foreach (var popup in popups)
                {
                    var tabItem = new TabItem();

                    tabItem.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    tabItem.Header = popup.Header;
                    tabItem.Content = popup;

                    DockedTabs.Items.Add(tabItem);
                }

                DockedTabs.Visibility = Visibility.Visible;
            }

            // Any change in the docked popups marks the monitor as needing to be saved.
            Monitor.IsDirty = true;
            ForcePropertiesPaneRefresh();
        }

        /// <summary>
        /// Calls each tile's RefreshPropertiesPane method to make sure the content is up to date.
        /// Doing it during idle priority makes sure that the layout has been recalculated after adding/removing the PropertiesPane
        /// </summary>
        private void ForcePropertiesPaneRefresh()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (Workspace?.ActiveMonitor?.ActivePage is ITileLayout activeMonitorPage)
                {
                    // Flipping the flag twice leaves its value as it was, while running the
                    // property's setter twice after layout has settled.
                    activeMonitorPage.IsPropertiesPaneVisible = !activeMonitorPage.IsPropertiesPaneVisible;
                    activeMonitorPage.IsPropertiesPaneVisible = !activeMonitorPage.IsPropertiesPaneVisible;
                }
            }), DispatcherPriority.ApplicationIdle);
        }

        #endregion
        #region Legacy

        /// <summary>
        /// Legacy panel accessors always return null.
        /// </summary>
        public Panel GetSlidingPanel()
        {
            return null;
        }

        public Panel GetSlidingHostPanel()
        {
            return null;
        }

        #endregion
        /// <summary>
        /// Explicit IMonitorWindow members forward to the matching WPF Window members and events.
        /// </summary>
        bool IMonitorWindow.IsActive => IsActive;

        Window IMonitorWindow.Owner
        {
            get => Owner;
            set => Owner = value;
        }

        WindowState IMonitorWindow.WindowState => WindowState;

        event EventHandler IMonitorWindow.Activated
        {
            add => Activated += value;
            remove => Activated -= value;
        }

        event EventHandler IMonitorWindow.Deactivated
        {
            add => Deactivated += value;
            remove => Deactivated -= value;
        }

        event CancelEventHandler IMonitorWindow.Closing
        {
            add => Closing += value;
            remove => Closing -= value;
        }

        void IMonitorWindow.Close()
        {
            Close();
        }

        void IMonitorWindow.Show()
        {
            Show();
        }
    }
}
