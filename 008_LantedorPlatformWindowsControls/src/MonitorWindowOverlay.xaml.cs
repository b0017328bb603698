using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Bottom sign in window shown when offline. 
    /// </summary>
    public partial class MonitorWindowOverlay : Grid, IDisposable
    {
        /// <summary>
        /// Defines the <see cref="CurrentData"/> property.
        /// </summary>
        public static readonly DependencyProperty s_currentDataProperty = DependencyProperty.Register(nameof(CurrentData), typeof(ITileContent), typeof(MonitorWindowOverlay));

        /// <summary>
        /// Defines the <see cref="IdleWarningCountdown"/> property.
        /// </summary>
        private static readonly DependencyProperty s_idleWarningCountdownProperty = DependencyProperty.Register(nameof(IdleWarningCountdown), typeof(int), typeof(MonitorWindowOverlay), new PropertyMetadata(15));

        /// <summary>
        /// Defines the <see cref="IdleMessage"/> property.
        /// </summary>
        private static readonly DependencyProperty s_idleMessageProperty = DependencyProperty.Register(nameof(IdleMessage), typeof(string), typeof(MonitorWindowOverlay));

        /// <summary>
        /// Defines the <see cref="SelectedTile"/> property.
        /// </summary>
        private static readonly DependencyProperty s_selectedTileProperty = DependencyProperty.Register(nameof(SelectedTile), typeof(int), typeof(MonitorWindowOverlay), new PropertyMetadata(OnPropertySelectedTileChanged));

        /// <summary>
        /// Defines the <see cref="TileNumbers"/> property.
        /// </summary>
        private static readonly DependencyProperty s_tileNumbersProperty = DependencyProperty.Register(nameof(TileNumbers), typeof(List<int>), typeof(MonitorWindowOverlay));

        /// <summary>
        /// Seconds the warning countdown resets to whenever the warning grid hides.
        /// UpdateUserInformation sets it to 10 or 60. The dependency property default of 15 applies
        /// only until the first reset or user update.
        /// </summary>
        private int m_warningCountdownValue = 60;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorWindowOverlay"/> class.
        /// </summary>
        public MonitorWindowOverlay()
        {
            InitializeComponent();

            // One-second interval, so each tick takes one second off IdleWarningCountdown. The
            // timer runs only while the warning grid is visible.
            m_idleTimer = new DispatcherTimer();
            m_idleTimer.Interval = new TimeSpan(0, 0, 1);
            m_idleTimer.Tick += OnIdleTimerTick;
        }

        /// <summary>
        /// Gets the current data loaded into the tile pane.
        /// </summary>
        public ITileContent CurrentData
        {
            get
            {
                return (ITileContent)GetValue(s_currentDataProperty);
            }

            private set
            {
                SetValue(s_currentDataProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the IdleMessage to be shown. 
        /// </summary>
        public string IdleMessage
        {
            get
            {
                return (string)GetValue(s_idleMessageProperty);
            }

            set
            {
                SetValue(s_idleMessageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds to show on idle warning before going idle.
        /// </summary>
        public int IdleWarningCountdown
        {
            get
            {
                return (int)GetValue(s_idleWarningCountdownProperty);
            }

            set
            {
                SetValue(s_idleWarningCountdownProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedTile.
        /// </summary>
        public int SelectedTile
        {
            get
            {
                return (int)GetValue(s_selectedTileProperty);
            }

            set
            {
                SetValue(s_selectedTileProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the TileNumbers.
        /// </summary>
        public List<int> TileNumbers
        {
            get
            {
                return (List<int>)GetValue(s_tileNumbersProperty);
            }

            set
            {
                SetValue(s_tileNumbersProperty, value);
            }
        }

        private bool AllowOfflineModePtz { get; set; }

        private IMonitor Monitor { get; set; }

        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Detach from the proxy first so no proxy event reaches this overlay or its dashboard
            // after disposal.
            UnsubscribeProxy();
            m_idleTimer.Tick -= OnIdleTimerTick;

            if (m_dashboard != null)
            {
                m_dashboard.Dispose();
                m_dashboard = null;
                // Clear the container as well, so the disposed view is no longer displayed.
                m_dashboardContainer.Content = null;
            }
        }

        /// <summary>
        /// Defines what should happen when <see cref="SelectedTile"/> property changes.
        /// </summary>
        /// <param name="d">The object instance.</param>
        /// <param name="e">The event args.</param>
        private static void OnPropertySelectedTileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var overlay = d as MonitorWindowOverlay;
            if (overlay != null)
            {
                overlay.OnSelectedTileChanged();
            }
        }

        /// <summary>
        /// Event occurs upon hyperlink logout click.
        /// </summary>
        private void OnHyperlinkCancelClick(object sender, RoutedEventArgs e)
        {
            // Workspace is assigned only in Initialize, so this handler relies on Initialize
            // having run with a workspace.
            var service = Workspace.Services.Get<IDirectoryService>();
            if (service != null)
            {
                service.LogOff();
                service.ShowLogIn();
            }
        }

        /// <summary>
        /// Occurs when the idle timer ticks.
        /// </summary>
        private void OnIdleTimerTick(object sender, EventArgs e)
        {
            // Counts down by one per tick and stops at zero or below. The value stays there until
            // the warning grid hides and resets it; from 60 it takes 60 ticks.
            IdleWarningCountdown -= 1;
            if (IdleWarningCountdown <= 0)
            {
                m_idleTimer.Stop();
            }
        }

        /// <summary>
        /// Occurs when the idle screen gets or loses visibility.
        /// </summary>
        private void OnOfflineGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var grid = sender as UIElement;
            if (grid != null && grid.Visibility == Visibility.Visible)
            {
                // Set focus on the whole idle overlay by setting focus on the cancel button.
                Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() => m_btnOfflineCancel.Focus()));
            }
        }

        /// <summary>
        /// Called when the current user invalidates.
        /// </summary>
        /// <param name="sender">The object sending the notification.</param>
        /// <param name="e">The event args.</param>
        private void OnProxyEntityInvalidated(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            // A refresh happens for updates to the current user, or to a user group among the
            // current user's parents. It also requires AutoLogOffDuration to differ from
            // m_idleTime, so unrelated updates never reset the countdown.
            if (Proxy != null && e.Updates != null)
            {
                foreach (Lantedor.Synergis.Routables.Events.EventUpdateData entityUpdate in e.Updates)
                {
                    bool isCurrentUser = entityUpdate.EntityGuid == Proxy.CurrentUserGuid;
                    if (!isCurrentUser && entityUpdate.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.UserGroup)
                    {
                        // Maybe the user's groups have changed, and if so we need to check the idle time again. 
                        var user = Proxy.EntityManager.GetEntity<IBOUser>(Proxy.CurrentUserGuid);
                        if (user != null)
                        {
                            var parents = new List<Guid>();
                            // The call fills parents. If the updated group is in it, the update is
                            // treated as one for the current user.
                            user.GetAllParents(ref parents, true);

                            if (parents.Contains(entityUpdate.EntityGuid))
                            {
                                isCurrentUser = true;
                            }
                        }
                    }

                    if (isCurrentUser)
                    {
                        // Fetched here as well because the earlier lookup runs only for group
                        // updates.
                        var user = Proxy.EntityManager.GetEntity<IBOUser>(Proxy.CurrentUserGuid);
                        if (user != null && user.AutoLogOffDuration != m_idleTime)
                        {
                            UpdateUserInformation();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the proxy logs off.
        /// </summary>
        private void OnProxyLoggedOff(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs e)
        {
            m_lblServer.Content = null;
            m_lblServer.Visibility = Visibility.Collapsed;

            // Cleared before the conditional refill so tile numbers from the previous session
            // never remain when the conditions below fail.
            TileNumbers = new List<int>();
            
            // Update the components of dashboard and camera tile pane.
            if (AllowOfflineModePtz && Workspace?.IsOfflineMode == true && Workspace?.IsIdleMode == false && Monitor?.Context?.IsHomePageVisible == false)
            {
                // A failed cast or a missing ActivePage yields a null layout, which skips the
                // update.
                ITileLayout layout = (Monitor as Workspace.Monitors.IMonitor)?.ActivePage as ITileLayout;
                if (layout != null)
                {
                    // Map pages update only in Maps canvas mode and report pages only outside
                    // chart view; any other tile layout always updates.
                    var shouldUpdate = true;

                    if (layout is IMappingPage map)
                    {
                        shouldUpdate &= map.CanvasMode == CanvasMode.Maps;
                    }

                    if (layout is IReportPage report)
                    {
                        shouldUpdate &= report.Report?.IsChartView != true;
                    }

                    if (shouldUpdate)
                    {
                        UpdateDashboard();
                        UpdateTileNumbers();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the proxy logs in.
        /// </summary>
        private void OnProxyLoggedOn(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            UpdateUserInformation();
        }

        /// <summary>
        /// Called when the proxy status changes.
        /// </summary>
        private void OnProxyLogonStatus(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonStatusEventArgs e)
        {
            // The server name goes on a second line under the Server caption.
            m_lblServer.Content = TLanguage.Server + "\r\n" + e.Server;
            m_lblServer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called when the <see cref="SelectedTile"/> property changes.
        /// </summary>
        private void OnSelectedTileChanged()
        {
            // Requires Monitor to implement Workspace.Monitors.IMonitor; otherwise reading
            // ActivePage throws.
            ITileLayout layout = (Monitor as Workspace.Monitors.IMonitor).ActivePage as ITileLayout;
            if (layout != null)
            {
                // SelectedTile is 1-based and 0 means no selection, so tile 3 selects layout index
                // 2.
                if (SelectedTile > 0)
                {
                    layout.SelectTile(SelectedTile - 1);
                    // The override content takes precedence over the current content.
                    CurrentData = layout.SelectedContent?.CurrentOverride ?? layout.SelectedContent?.Current;

                    // Re-evaluates the digital zoom command against the newly selected content.
                    Workspace.CommandManager.InvalidateCommand(Lantedor.Epsilon.Common.Interfaces.Commands.WorkspaceCommands.ToggleDigitalZoom, CurrentData);
                }
            }
        }

        /// <summary>
        /// Occurs when the warning screen gets or loses visibility.
        /// </summary>
        private void OnWarningGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var grid = sender as UIElement;
            if (grid != null && grid.Visibility == Visibility.Visible)
            {
                m_idleTimer.Start();
            }
            else
            {
                m_idleTimer.Stop();
                // Resetting on hide makes the next warning start from the full count.
                IdleWarningCountdown = m_warningCountdownValue;
            }
        }

        /// <summary>
        /// Initializes the window with a workspace.
        /// </summary>
        /// <param name="workspace">The current workspace instance.</param>
        /// <param name="monitor">The monitor the window is attached to.</param>
        public void Initialize(IWorkspace workspace, IMonitor monitor)
        {
            Workspace = workspace;
            Monitor = monitor;

            if (Workspace != null)
            {
                // Offline PTZ stays false unless the current configuration is a
                // UiApplicationConfigurationBase.
                if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase config)
                {
                    AllowOfflineModePtz = config.Ptz.AllowOfflineMode;
                }

                Proxy = workspace.Proxy;
                SubscribeProxy();
                // Proxy must be non-null here. When already logged on, the LoggedOn handler will
                // not run for this session, so the user data is loaded now.
                if (Proxy.IsLoggedOn)
                {
                    UpdateUserInformation();
                }
            }

            // Without offline PTZ the digital zoom button is left uninitialized.
            if (AllowOfflineModePtz)
            {
                m_btnDigitalZoom.Initialize(workspace, Lantedor.Epsilon.Common.Interfaces.Commands.WorkspaceCommands.ToggleDigitalZoom);
            }

            // Monitor must be non-null even when workspace is null.
            DataContext = Monitor.Context;
        }

        /// <summary>
        /// Updates the dashboard.
        /// </summary>
        private void UpdateDashboard()
        {
            // The dashboard is built once and reused. The builder is disposed right after
            // CreateView, while the view lives until this overlay's Dispose.
            if (m_dashboard == null)
            {
                // When no builder matches this UniqueId, m_dashboard stays null and the dashboard
                // stays empty.
                var builder = Workspace.Components[Lantedor.Synergis.Common.Interfaces.Components.Components.TilePropertyBuilder].OfType<ITilePropertyBuilder>().FirstOrDefault(c => c.UniqueId == new Guid("{49B62F83-8CC0-40B9-9A3B-3A5B965C4EA0}"));
                if (builder != null)
                {
                    builder.Initialize(Workspace);
                    m_dashboard = builder.CreateView();
                    m_dashboardContainer.Content = m_dashboard;
                    builder.Dispose();
                }
            }

            // Setting DataContext to null first forces bindings to re-evaluate even when
            // Monitor.Context is the same object as before.
            if (m_dashboard != null)
            {
                ((FrameworkElement)m_dashboard).DataContext = null;
                ((FrameworkElement)m_dashboard).DataContext = Monitor.Context;
            }
        }

        /// <summary>
        /// Updates the tile Numbers and Selected Tile when going idle and offline.
        /// </summary>
        private void UpdateTileNumbers()
        {
            ITileLayout layout = (Monitor as Workspace.Monitors.IMonitor).ActivePage as ITileLayout; 
            if (layout != null)
            {
                // Dependency property callbacks fire only on a value change. Going through 0 makes
                // the final assignment notify even when the selected tile number is unchanged.
                SelectedTile = 0;// Forces set if mode switch between MutliModel and SingleModel

                // Tile 1 is the fallback when no state is selected; the last selected state wins.
                // For a 4-tile pattern with States[2] selected, TileNumbers is [1,2,3,4] and
                // SelectedTile is 3. States needs at least Pattern.Count entries.
                int newSelectedTile = 1;
                var tilesNumbers = new List<int>();
                for (int j = 1; j <= layout.Pattern.Count; j++)
                {
                    tilesNumbers.Add(j);
                    if (layout.States[j - 1].IsSelected)
                    {
                        newSelectedTile = j;
                    }
                }

                // A new list is assigned rather than the old one modified, so the property change
                // is raised.
                TileNumbers = tilesNumbers;

                // Would like to select the tile here, but that causes weird scaling issue with tiles.
                // So instead we'll just set the selected tile here.
                SelectedTile = newSelectedTile;
                layout.IsPropertiesPaneVisible = true;
            }
            else
            {
                TileNumbers = new List<int>();
            }
        }

        /// <summary>
        /// Subscribes to proxy events.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
                Proxy.LoggedOff += OnProxyLoggedOff;
                Proxy.LogonStatus += OnProxyLogonStatus;
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Unsubscribes from the proxy events.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
                Proxy.LoggedOff -= OnProxyLoggedOff;
                Proxy.LogonStatus -= OnProxyLogonStatus;
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Update the user information retrieved from the server.
        /// </summary>
        private void UpdateUserInformation()
        {
            // Update idle data, counter and timer
            IBOUser user = Proxy.EntityManager.GetEntity<IBOUser>(Proxy.CurrentUserGuid);
            if (user != null)
            {
                // Kept for comparison in OnProxyEntityInvalidated.
                m_idleTime = user.AutoLogOffDuration;

                RelativeTimeUnitHelper.SplitTimespan(m_idleTime, out int timeInUnit, out RelativeTimeUnit relativeTimeUnit);
                IdleMessage = string.Format(TLanguage.GoIdleIn, timeInUnit, RelativeTimeUnitToStringConverter.Convert(relativeTimeUnit));

                //Ensure that we give at least a few seconds to react. 
                if (m_idleTime <= TimeSpan.FromMinutes(1))
                {
                    // A log-off of 30 seconds gives a 10-second warning; 5 minutes gives 60
                    // seconds.
                    m_warningCountdownValue = 10;
                }
                else
                {
                    m_warningCountdownValue = 60;
                }

                // This also resets a countdown already running on screen.
                IdleWarningCountdown = m_warningCountdownValue;
            }
        }

        /// <summary>
        /// The user idle time
        /// </summary>
        private TimeSpan m_idleTime;

        /// <summary>
        /// Gets or sets the idle timer. 
        /// </summary>
        private readonly DispatcherTimer m_idleTimer;

        /// <summary>
        /// The tile property bound to the entire overlay.
        /// </summary>
        private ITileProperty m_dashboard;
    }
}
