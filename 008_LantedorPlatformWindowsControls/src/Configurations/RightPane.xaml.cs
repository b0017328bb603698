/*
 * Hosts the configuration tabs for one selected entity inside a configuration page and keeps that
 * page, the tab control, the status bar and the watermark in step. Initialize must run before
 * anything else. It stores the workspace, proxy, page and configuration service, and subscribes to
 * their events. After that, page events call LoadConfig. LoadConfig resolves the requested id to a
 * viewable entity, gets its pages from the configuration service, adds plugin pages, fills
 * ConfigPages and picks the tab to show. Page pages are reference-counted through Release and
 * AddRef, so every load releases the old set before building the new one. Tab switches flow back
 * to the page through CurrentTabPage, and dirty-state events from the service re-query the Commit
 * and Rollback commands.
 */
using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.Diagnostics.Dump;
using Lantedor.Diagnostics.Logging;
using Lantedor.IO;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Windows.Controls.Configurations.Pages.Entities;
using Lantedor.Platform.Windows.Controls.ContextualActions;
using Lantedor.Sentinel.Resources;
using Lantedor.Workspace.Options;
using Lantedor.AccessControl.DataModel;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Forms;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Controls.Interfaces;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using static Lantedor.Synergis.Common.Interfaces.Pages.Delegates;
using Platform.Interfaces.UI.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    public partial class RightPane : UserControl, System.IDisposable
    {
        #region Dependency properties

        /// <summary>
        /// Read-only registration. Only code holding this key can set Entity, so outside callers
        /// can bind to the shown entity but not change it.
        /// </summary>
        private static readonly DependencyPropertyKey EntityPropertyKey = DependencyProperty.RegisterReadOnly("Entity", typeof(Guid), typeof(RightPane), new PropertyMetadata());

        /// <summary>
        /// An Entitiy GUID that the datastore will display
        /// </summary>
        public static readonly DependencyProperty EntityProperty = EntityPropertyKey.DependencyProperty;

        /// <summary>
        /// Indicates whether configuration was loaded successfully.
        /// </summary>
        public static readonly DependencyProperty HasLoadConfigurationSuccessfullyProperty =
            DependencyProperty.Register("HasLoadConfigurationSuccessfully", typeof(bool), typeof(RightPane),
                new UIPropertyMetadata(true));

        /// <summary>
        /// Specifies if the user has the right access level to view the entity
        /// </summary>
        public static readonly DependencyProperty IsContentRestrictedProperty =
            DependencyProperty.Register("HasSufficientPrivileges", typeof(bool), typeof(RightPane),
                new PropertyMetadata(true));

        /// <summary>
        /// Get the entitiy GUID currently being displayed by the control.
        /// </summary>
        public Guid Entity
        {
            // Holds Guid.Empty when no viewable entity was resolved or after log off.
            get { return (Guid)GetValue(EntityProperty); }
            // Entity is only assigned by LoadConfig and OnProxyLoggedOff. LoadConfig compares it
            // to detect a nested load.
            set { SetValue(EntityPropertyKey, value); }
        }

        /// <summary>
        /// Compatible display mode for tab control
        /// </summary>
        public bool CompactTabMode
        {
            // Setting this raises OnPropertyCompactTabModeChanged, which only re-measures the tab
            // control.
            get { return (bool)GetValue(CompactTabModeProperty); }
            set { SetValue(CompactTabModeProperty, value); }
        }

        /// <summary>
        /// Indicates whether configuration was loaded successfully.
        /// </summary>
        public bool HasLoadConfigurationSuccessfully
        {
            // Set to false when the page refuses to end its modifications. Also set to false when
            // the fallback load of an empty id succeeds. Set to true after a full load.
            get { return (bool)GetValue(HasLoadConfigurationSuccessfullyProperty); }
            set { SetValue(HasLoadConfigurationSuccessfullyProperty, value); }
        }

        /// <summary>
        /// Specifies if the user has the right access level to view the entity
        /// </summary>
        public bool HasSufficientPrivileges
        {
            // Backed by IsContentRestrictedProperty, which is registered under the name
            // HasSufficientPrivileges and defaults to true. LoadConfig resets it to true and
            // clears it only when a non-empty entity produced no pages.
            get { return (bool)GetValue(IsContentRestrictedProperty); }
            set { SetValue(IsContentRestrictedProperty, value); }
        }

        /// <summary>
        /// The editable list owned by this control. Each set it holds is handed to the
        /// configuration service with AddRef and returned with Release before it is cleared.
        /// </summary>
        readonly ObservableCollection<IConfigurationTabPage> m_configPages = new ObservableCollection<IConfigurationTabPage>();
        /// <summary>
        /// Read-only view over m_configPages, so consumers see changes but cannot add or remove
        /// pages.
        /// </summary>
        public ReadOnlyObservableCollection<IConfigurationTabPage> ConfigPages { get; }

        /// <summary>
        /// Compatible display mode for tab control
        /// </summary>
        public static readonly DependencyProperty CompactTabModeProperty =
            DependencyProperty.Register("CompactTabMode", typeof(bool), typeof(RightPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyCompactTabModeChanged)));

        #endregion

        #region Constructor - Finalizer

        /// <summary>
        /// Standard constructor
        /// </summary>
        public RightPane()
        {
            // The wrapper is created before InitializeComponent, so it already exists while the
            // markup is loaded.
            ConfigPages = new ReadOnlyObservableCollection<IConfigurationTabPage>(m_configPages);

            InitializeComponent();
            // Matches the layout direction to the current UI culture, for example right-to-left
            // languages.
            FlowDirection = TLanguage.CultureFlowDirection;

            // remove watermark image in SecurityCenterCompact
            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                m_watermark.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set once by Initialize from the workspace. Every LoadConfig overload returns false while
        /// it is null.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        public IWorkspace Workspace { get; private set; } = null;

        /// <summary>
        /// Dispose the control properly
        /// </summary>
        public void Dispose()
        {
            // The managed cleanup runs here. Dispose(false) skips the pages, hosts and plugins and
            // only detaches event handlers.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool) can run more than once. Managed resources are released only on the first
        /// call with disposing true. Event handlers are detached, and m_page is dropped, on every
        /// call.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Clear any right pane information before releasing configuration pages resources. This includes used connections.
                    GlogFile.ClearExtraInformationByKeyPrefix("PlatformRightPane_");
                    // Pages are released before the list is cleared, so the service still sees the
                    // set it was given by AddRef.
                    m_configurationService?.Release(m_configPages);
                    m_configPages.Clear();
                    m_tabControl.Dispose();
                    m_statusBar.Dispose();
                    if (m_wfhost != null)
                    {
                        // The WinForms host is disposed before its child reference is cleared.
                        m_wfhost.Dispose();
                        m_wfhost.Child = null;
                    }
                    // Disposes plugin presenters created by InsertPluginPages and unsubscribes
                    // them from the configuration service. It then disposes any per-entity-type
                    // plugin pages.
                    DisposePlugins();
                    DisposeEntityTypePluginPages();
                }
            }

            // The unsubscribe helpers check their own targets for null, so calling them before
            // Initialize is harmless.
            UnsubscribePage();
            UnsubscribeProxy();
            UnsubscribeConfigToolService();
            UnsubscribeMultipleEntitiesContainerPagePresenter();
            // With m_page null, LoadConfig and the page event handlers return early.
            m_page = null;

            // Marks the instance so a later Dispose(true) will not release pages or hosts a second
            // time.
            m_disposed = true;
        }

        /// <summary>
        /// Setup the RightPane with the required datastore and config tool page.
        /// </summary>
        /// <param name="workspace">Datastore to use to fetch entity configurations.</param>
        /// <param name="page">Config tool page cotaining the RightPane.</param>
        public void Initialize(IWorkspace workspace, IConfigurationPage page)
        {
            // Only the workspace is checked. A null page is accepted, and SubscribePage then does
            // nothing.
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            // Proxy and m_page must be assigned before the Subscribe calls below, because each of
            // those methods reads the field it subscribes to.
            Proxy = workspace.Proxy;
            m_page = page;
            m_statusBar.Initialize(workspace);
            // Fetched before SubscribeConfigToolService, which subscribes only when the service
            // was found.
            m_configurationService = Workspace.Services.Get<IConfigurationService>();
            SubscribePage();
            SubscribeProxy();
            SubscribeConfigToolService();
        }

        /// <summary>
        /// Load an entity configuration in the RightPane.
        /// </summary>
        /// <param name="desiredEntityId">The entity to be loaded.</param>
        public bool LoadConfig(Guid desiredEntityId)
        {
            // Uses EntityType.Role as the type. In the three-argument overload, only a
            // TaskCustomItem type changes behaviour, so this is a plain entity load.
            return LoadConfig(desiredEntityId, EntityType.Role);
        }

        /// <summary>
        /// Load an entity configuration in the RightPane.
        /// </summary>
        /// <param name="desiredEntityId">The entity to be loaded.</param>
        /// <param name="enum"></param>
        public bool LoadConfig(Guid desiredEntityId, Enum @enum)
        {
            // Called before Initialize, this overload reports failure instead of throwing.
            if (Proxy == null)
            {
                return false;
            }

            Guid subEntityGuid = Guid.Empty;
            // An agent is shown through its role. For example, selecting an agent loads the role's
            // pages and passes the agent's guid as the sub-entity, so the matching sub page opens
            // with that agent selected.
            IBOAgent agent = Proxy.EntityManager.GetEntity<IBOAgent>(desiredEntityId);
            if (agent != null)
            {
                subEntityGuid = agent.EntityGuid;
                desiredEntityId = agent.RoleId;
            }

            return LoadConfig(desiredEntityId, @enum, subEntityGuid);
        }

        /// <summary>
        /// Sets an entity and expandedTyoe, but the Right pane will resolve it to a valid pair.
        /// </summary>
        /// <param name="desiredEntityId">The entity to be loaded.</param>
        /// <param name="enum"></param>
        /// <param name="subEntityId"></param>
        public bool LoadConfig(Guid desiredEntityId, Enum @enum, Guid subEntityId)
        {
            // Without a page there is no place to show tabs, so nothing is loaded.
            if (m_page == null)
            {
                return false;
            }

            // By default, we have enough privileges to see the content that we're trying to load.
            HasSufficientPrivileges = true;

            // Reset the entity custom icon.
            m_customIcon = Guid.Empty;

            // The current page gets a chance to finish edits first. If it refuses, for example
            // because it holds invalid input, the old configuration stays and the load fails.
            if (m_page.EndModifications() != true)
            {
                HasLoadConfigurationSuccessfully = false;
                return false;
            }

            // We need to update m_entity and m_expandedType as a pair
            // We cannot set m_entity and let m_expandedType for the next GetViewableStandardEntity calls.
            if (@enum is TaskCustomItem)
            {
                // GetViewableEntity resets m_expandedType to the resolved entity's type. The
                // custom task type is therefore assigned after the call, or it would be
                // overwritten.
                m_entity = GetViewableEntity(Guids.SystemConfiguration);
                m_expandedType = @enum;
            }
            else
            {
                // For any other type, GetViewableEntity sets m_expandedType itself. That value
                // becomes Role when the id resolves to nothing.
                m_entity = GetViewableEntity(desiredEntityId);
            }

            Guid mainEntity = Guid.Empty;
            if (m_entity != null)
            {
                mainEntity = m_entity.EntityGuid;
            }

            // Entity is the resolved id, not the requested one. For example, an access point group
            // id becomes its parent's id, and an unresolvable id becomes Guid.Empty.
            Entity = mainEntity;

            // Records the shown entity in the "Diagnostic" options node when that node exists.
            IOptionsExtension node = Workspace.Options["Diagnostic"];
            if (node != null)
            {
                node["LastEntityDisplayed"] = Entity;
            }

            if (m_entity != null)
            {
                // The key uses the PlatformRightPane_ prefix, so Dispose can remove it with
                // ClearExtraInformationByKeyPrefix.
                GlogFile.AddExtraInformation("PlatformRightPane_LastSelectedEntity", "Last selected entity", m_entity.DebugDisplay.ToString(), "UI");
            }

            // The finally block restores Mouse.OverrideCursor to this control's Cursor value, not
            // to whatever override was active before.
            var lastCursor  = this.Cursor;
            try
            {
                Mouse.OverrideCursor = Cursors.AppStarting; /*We use appstarting cursor instead of wait because EmoMessageBox can cause incorrect screen capture*/ 
                // Notifying the Configuration service that those page will no longer be used
                m_configurationService.Release(m_configPages);

                // Flush existing configuration pages 
                m_configPages.Clear();

                // Pages are gathered before m_configPages is refilled. The returned list has nulls
                // removed and is ordered by Priority.
                IEnumerable<IConfigurationTabPage> entityPages = GetEntityPages(m_entity);

                // At the moment, we discovered that most of the time GetEntityPages was in charge of 
                // loading the default plugin pages. 
                // This tells the rest of the code not to override the current configuration page 
                // otherwise we end up with 2 pages initialized instead of one.
                m_isLoadingPages = true;

                // Reset CurrentConfigPage if needed
                // WARNING !! / Can't clean pages configuration if current entity doesn't have any pages
                //            Otherwise it creates bug in client that entity with existing paged can't be
                //            re opened if there is no pages saved by default
                if (m_configPages.Count > 0)
                {
                    foreach (var configPage in m_configPages.ToList())
                    {
                        // Set entity to null on all pages to force the clearing of old data from a previous entity
                        configPage.Entity = null;
                    }

                    // Clearing CurrentTabPage lets the page drop its view of the previous entity's
                    // tab before new pages are shown.
                    m_page.CurrentTabPage = null;
                }

                if (entityPages != null)
                {
                    if (entityPages.Any())
                    {
                        foreach (IConfigurationTabPage page in entityPages)
                        {
                            try
                            {
                                // Each page gets the resolved entity before it is added to
                                // ConfigPages.
                                page.Entity = m_entity;

                                // Only one multiple-entities container stays subscribed at a time.
                                // The previous one is detached before the new one is attached, so
                                // old pages do not keep driving the status bar, watermark or
                                // context menu.
                                if (page is IMultipleEntitiesContainerPagePresenter subEntityConfigPagePresenterContainer)
                                {
                                    UnsubscribeMultipleEntitiesContainerPagePresenter();
                                    m_subscribedMultipleEntitiesContainerPagePresenter = subEntityConfigPagePresenterContainer;
                                    subEntityConfigPagePresenterContainer.InternalEntityChanged += OnSubPageEntityChanged;
                                    subEntityConfigPagePresenterContainer.ContextMenuRequested += OnModuleRightButtonDown;
                                }

                                // Assigning a page's entity can raise events that run LoadConfig
                                // again for another entity. Entity changes only there or on log
                                // off. When it no longer matches mainEntity, the newer load has
                                // already built the pane, so this one stops without touching the
                                // pages.
                                if (Entity != mainEntity)
                                {
                                    HasLoadConfigurationSuccessfully = true;
                                    return true;
                                }

                            }
                            catch (Exception ex)
                            {
                                // A failure in one page is only traced. The loop goes on, and that
                                // page is still added below.
                                var diagnosticsService = Workspace?.Services.Get<IDiagnosticService>();
                                diagnosticsService?.Trace($"Error occured while initializing page {page}", ex);
                            }
                        }

                        foreach (IConfigurationTabPage page in entityPages)
                        {
                            m_configPages.Add(page);
                        }

                        // Selecting correct entity
                        if (subEntityId != Guid.Empty)
                        {
                            // The first sub-configuration page that accepts the sub-entity becomes
                            // the default page and receives that entity. This overrides the
                            // default remembered for the entity type.
                            foreach (IConfigurationTabPage configPage in m_configPages)
                            {
                                if (configPage is ISubConfigurationTabPage subConfigPage)
                                {
                                    if (subConfigPage.IsSubEntitySupported(subEntityId))
                                    {
                                        m_guidDefaultPage = subConfigPage.Identifier;
                                        subConfigPage.SubEntity = Proxy.EntityManager.GetEntity<IBOEntity>(subEntityId);
                                        break;
                                    }
                                }
                            }
                        }

                        // Pairs with the Release at the start of the next load and with the one in
                        // Dispose.
                        m_configurationService.AddRef(m_configPages);
                    }

                    // A host with no pages is treated as a host for a custom entity. That case is
                    // not a privilege problem.
                    var isHostEntityOfCustomEntity = m_entity != null && m_entity.Type == EntityType.Host && entityPages.Any() == false;

                    //When the pages do not load, RightPane will be disabled if the user does not have the "Read" privilege on this entity.
                    if (m_configPages.Count == 0 && Entity != Guid.Empty && !isHostEntityOfCustomEntity) 
                    {
                        // No pages for a real entity is taken as missing Read privilege, because
                        // GetEntityPages returns nothing in that case.
                        HasSufficientPrivileges = false;
                    }
                }
            }
            finally
            {
                // Always cleared, even when a page load throws, so tab selection handling is not
                // left switched off.
                m_isLoadingPages = false;
                Mouse.OverrideCursor = lastCursor;
            }

            m_statusBar.LoadEntity(m_entity);

            // The tab strip is hidden for the system configuration when it has zero or one page.
            // For example, a custom task with a single page shows no strip. With two pages the
            // strip is visible.
            m_tabSet.Visibility = m_entity is IBOSystemConfiguration && m_configPages.Count <= 1 ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

            UpdateWatermark();
            // Runs after m_isLoadingPages is cleared, because ApplyCurrentPage ignores calls made
            // while it is set.
            ShowSelectedTab();
            HasLoadConfigurationSuccessfully = true;

            return true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Virtual, so derived panes can change which page events they follow. Each override must
        /// stay paired with UnsubscribePage.
        /// </summary>
        protected virtual void SubscribePage()
        {
            if (m_page != null)
            {
                m_page.CurrentTabPageChanged += OnPageCurrentTabPageChanged;
                m_page.LoadConfiguration += OnPageLoadConfiguration;
                m_page.DisplayedEntityChanged += OnPageDisplayedEntityChanged;
            }
        }

        /// <summary>
        /// Log off clears the pane. Entity invalidations may refresh the watermark.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff += OnProxyLoggedOff;
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Safe to call more than once, because removing a handler that is not attached has no
        /// effect.
        /// </summary>
        protected virtual void UnsubscribePage()
        {
            if (m_page != null)
            {
                m_page.CurrentTabPageChanged -= OnPageCurrentTabPageChanged;
                m_page.LoadConfiguration -= OnPageLoadConfiguration;
                m_page.DisplayedEntityChanged -= OnPageDisplayedEntityChanged;
            }
        }

        protected virtual void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff -= OnProxyLoggedOff;
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }
        #endregion

        #region Events handlers

        private static void OnPropertyCompactTabModeChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Static callbacks receive the owner only as a DependencyObject, so it is cast back to
            // reach the instance method.
            var m_rightPane = d as RightPane;
            m_rightPane?.OnCompactTabModeChanged();
        }

        private void OnCompactTabModeChanged()
        {
            // Compact mode changes tab sizing, so the tab control must be measured again.
            m_tabControl.InvalidateMeasure();
        }

        private void OnPageCurrentTabPageChanged(object sender, CurrentTabPageChangedEventArgs e)
        {
            if (m_page == null)
            {
                return;
            }

            IConfigurationTabPage newPage = e.NewPage as IConfigurationTabPage;
            // A WPF sub page is shown through m_host. A WinForms control is shown through
            // m_wfhost. Anything else empties both hosts.
            var newSubPage = newPage as ConfigurationSubPagePresenter;

            // Handling Wpf plugins pages
            var isNewPageWpf = newSubPage != null;
            if (isNewPageWpf)
            {
                m_host.Content = newSubPage.SpecificPage;
            }
            // Handling WinForms plugins pages
            else if (m_page.CurrentTabPage is System.Windows.Forms.Control newControl)
            {
                newControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // WinForms controls do not inherit WPF brushes, so an opaque dark gray background
                // is set explicitly.
                newControl.BackColor = System.Drawing.Color.FromArgb(0xFF, 0x33, 0x33, 0x33);
                m_wfhost.Child = newControl;
                // The host is asked to arrange again so the new child fills it at once.
                m_wfhost.InvalidateArrange();
            }
            else
            {
                m_host.Content = null;
                m_wfhost.Child = null;
            }

            if (e.OldPage is IConfigurationTabPage oldPage)
            {
                oldPage.IsActive = false;
            }

            // Selecting the new page
            if (newPage is ITabPage tabPage)
            {
                tabPage.IsActive = true;
                // Remembers the chosen tab for the current entity type. GetEntityPages later reads
                // it back as m_guidDefaultPage, so the same tab reopens on the next entity of that
                // type.
                m_configurationService.SetDefaultPage(m_expandedType, tabPage.Identifier);
            }
        }

        private void OnPageDisplayedEntityChanged(object sender, EventArgs e)
        {
            if (m_page == null)
            {
                return;
            }

            Guid newGuid = m_page.DisplayedEntity;

            // An empty id means the page lost its selection.
            if (newGuid.CompareTo(Guid.Empty) == 0)
            {
                // Exception made if custom task
                if (m_expandedType is TaskCustomItem && LoadConfig(Guids.SystemConfiguration, m_expandedType))
                {
                    HasLoadConfigurationSuccessfully = true;
                    return;
                }

                // New guid is an empty guid. We failed to load it, so we fallback on the current right pane entity
                if (LoadConfig(newGuid))
                {
                    HasLoadConfigurationSuccessfully = false;
                    return;
                }

                // We could no longer find our right pane entity. 
                m_page.DisplayEntity(Entity);
            }
            else if (newGuid != Entity || IsVisible == false)
            {
                if (LoadConfig(newGuid))
                {
                    HasLoadConfigurationSuccessfully = true;
                    return;
                }

                // Could not find the requested entity. We fallback on the current one
                m_page.DisplayEntity(Entity);
            }
        }

        private void OnPageLoadConfiguration(object sender, LoadConfigurationEventArgs e)
        {
            // Loads with the default Role type, so a custom task type is not carried through this
            // path.
            LoadConfig(e.Entity);
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            bool shouldReloadConfig = false;
            // Only updates for the shown entity count. Any name, custom icon change, badge logo or
            // maintenance revision flag triggers a refresh.
            foreach (var update in e.Updates)
            {
                if (update.EntityGuid == Entity)
                {
                    if (update.ValidFlag.HasFlag(ValidFlags.Name))
                    {
                        shouldReloadConfig = true;
                        break;
                    }
                    // The icon matters only when it differs from the one recorded by the last
                    // UpdateWatermark.
                    if (update.ValidFlag.HasFlag(ValidFlags.CustomIcon) && m_entity != null && m_entity.CustomIcon != m_customIcon)
                    {
                        shouldReloadConfig = true;
                        break;
                    }
                    if (update.EntityType == EntityType.Badge && update.ValidFlag.HasFlag(ValidFlags.Logo))
                    {
                        shouldReloadConfig = true;
                        break;
                    }
                    if (m_entity.Maintenance.IsSupported && update.ValidFlag.HasFlag(ValidFlags.MaintenanceLastRevision))
                    {
                        shouldReloadConfig = true;
                        break;
                    }
                }
                
            }

            if (shouldReloadConfig)
            {
                // Despite the flag's name, only the watermark image is refreshed. The pages are
                // not reloaded.
                UpdateWatermark();
            }
        }

        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            if (m_page != null)
            {
                // Detaching the current tab first keeps the page from showing a tab whose list is
                // about to be emptied.
                m_page.CurrentTabPage = null;
            }
            Entity = Guid.Empty;
            m_configPages.Clear();
        }

        private void OnTabConfigurationChanged(object sender, EventArgs e)
        {
            // Acts only when the page is not already dirty. It then marks the page dirty.
            ProcessTabConfigurationChange(!m_page.IsConfigurationDirty, true);
        }

        private void OnTabConfigurationUnChanged(object sender, EventArgs e)
        {
            // Acts only when the page is dirty. It then marks the page clean.
            ProcessTabConfigurationChange(m_page.IsConfigurationDirty, false);
        }

        private void ProcessTabConfigurationChange(bool isConfigDirty, bool isDirty)
        {
            if (m_page != null && isConfigDirty)
            {
                m_page.IsConfigurationDirty = isDirty;
                // Both commands are re-queried so their enabled state follows the new dirty flag.
                Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.Commit);
                Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.Rollback);
            }
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // m_isLoadingPages blocks selection handling while pages are built. m_handleSelection
            // blocks re-entry, because this handler sets SelectedItem itself.
            if (m_isLoadingPages || !m_handleSelection)// Entering here each time implies code processing for this method on each selection changed event
            {
                return;
            }

            m_handleSelection = false;

            try
            {
                if (m_page != null && m_page.EndModifications() != true)
                {
                    // The focus should() have automatically left the current tab-page and given back to us, but it didn't for some reason.  (At least that is the 
                    // assumption of the fix below.  When the selected tab page is not ending other problems arise -- so that would seem to look like the only sensible
                    // viable direction anyway.)
                    var ctl = (SegmentToolbar)sender;
                    // The page refused to end its modifications, so the strip is sent back to the
                    // previously selected tab.
                    ctl.SelectedItem = e.RemovedItems[0];
                    if (ctl.Focusable)
                    {
                        ctl.Focus();
                    }
                }
                else if (e.AddedItems.Count == 1 && e.AddedItems[0] != m_tabControl.SelectedItem)
                {
                    // Mirrors the strip's new selection into the tab control when they differ.
                    m_tabControl.SelectedItem = e.AddedItems[0];
                }

                // Runs in both branches, so the page's CurrentTabPage follows whatever the tab
                // control now holds.
                ApplyCurrentPage();
            }
            finally
            {
                // Re-enabled in finally, so an exception cannot leave selection handling switched
                // off.
                m_handleSelection = true;
            }
        }

        private void OnTabPreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Moving focus to the tab control before a click makes the current page lose focus
            // first, giving it a chance to commit edits.
            m_tabControl.Focus();
        }

        #endregion

        #region Private Methods

        private void ApplyCurrentPage()
        {
            // During a load, pages are not pushed to the page. ShowSelectedTab applies the final
            // choice afterwards.
            if (m_isLoadingPages)
            {
                return;
            }

            if (m_page != null)
            {
                // Setting CurrentTabPage raises the page's CurrentTabPageChanged event, which
                // OnPageCurrentTabPageChanged uses to swap the hosted content.
                m_page.CurrentTabPage = m_tabControl.SelectedItem;
            }
        }

        private void DisposeEntityTypePluginPages()
        {
            // Disposes every page in every list, then clears the map so a second call has nothing
            // to dispose.
            foreach (List<ICustomConfigPage> values in m_dicEntityTypePluginPages.Values)
            {
                foreach (ICustomConfigPage entityTypeConfigPage in values)
                {
                    entityTypeConfigPage.Dispose();
                }
            }
            m_dicEntityTypePluginPages.Clear();
        }

        private void DisposePlugins()
        {
            foreach (IConfigurationTabPage page in m_pluginPages)
            {
                // Unsubscribes each page from the service before disposing it, pairing with the
                // SubscribePage in InsertPluginPages.
                m_configurationService?.UnsubscribePage(page);
                page.Dispose();
            }
            m_pluginPages.Clear();
        }

        /// <summary>
        /// Gets a list of pages that suit the entity 
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private IList<IConfigurationTabPage> GetEntityPages(IBOEntity entity)
        {
            // A null entity, missing Read privilege or a filtered load failure each yield an empty
            // list rather than null.
            var tabPages = new List<IConfigurationTabPage>();
            if (entity != null)
            {
                // Read before the pages are built. LoadConfig may replace it afterwards with a
                // matching sub-entity page.
                m_guidDefaultPage = m_configurationService.GetDefaultPage(m_expandedType);
                try
                {
                    if (Workspace.Privileges.HasPrivilege(entity.EntityGuid, EntityAccessLevel.Read))
                    {
                        try
                        {
                            m_isLoadingPages = true;
                            IList<IConfigurationTabPage> pages;
                            if (m_expandedType is TaskCustomItem customType)
                            {
                                // Custom tasks get their pages by task item, and every other case
                                // by entity id.
                                pages = m_configurationService.GetPages(customType);
                            }
                            else
                            {
                                pages = m_configurationService.GetPages(entity.EntityGuid);
                            }

                            if (pages != null)
                            {
                                foreach (IConfigurationTabPage page in pages)
                                {
                                    tabPages.Add(page);
                                }
                            }
                            // Plugin pages are added after the service pages, so the same load
                            // reuses and replaces the previous plugin presenters.
                            InsertPluginPages(entity, ref tabPages);
                        }
                        catch (System.Exception ex) when (FilterPageLoadException(ex))
                        {

                        }
                        finally
                        {
                            m_isLoadingPages = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside the page load, such as the privilege check, are shown to
                    // the user, and the list stays empty.
                    EmoMessageBox.ShowException(ex);
                }
            }

            // OrderBy is stable, so pages with equal Priority keep their insertion order. That
            // order includes the positions chosen for plugin pages.
            return tabPages.Where(c => c != null).OrderBy(c => c.Priority).ToList();
        }

        /// <summary>
        /// Gets the BO entity for display, specialized for named task IBODevice get the IBODevice for IBOAccessControlUnit get the IBOHost for
        /// IBOAccessPoint
        /// </summary>
        /// <param name="guidEntity"></param>
        /// <returns></returns>
        private IBOEntity GetViewableEntity(Guid guidEntity)
        {
            // Defaults to Role, so an id that resolves to nothing leaves Role as the expanded
            // type.
            m_expandedType = EntityType.Role;

            IBOEntity boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity, true);
            if (boEntity != null)
            {
                if (boEntity.Type == EntityType.AccessPoint && boEntity is IBOAccessPoint accessPoint)
                {
                    if (accessPoint.AccessPointType == AccessPointType.AccessPointGroup)
                    {
                        // An access point group is configured through its parent, found with
                        // GetParentAPG.
                        Guid guidParent = accessPoint.GetParentAPG();
                        boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(guidParent);
                    }
                }

                if (boEntity != null && boEntity.Type == EntityType.Device && boEntity is IBODevice device)
                {
                    // The device is physically attached to a device (Encoder -> Camera).
                    Guid guidParent = device.PhysicalParent;
                    // A device is configured through its physical parent.
                    boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(guidParent);
                }
                else if (boEntity != null && (boEntity.Type == EntityType.Area && boEntity is IBOArea area))
                {
                    if (area.IsFederatedDirectory)
                    {
                        // A federated directory area is configured through its owner's master
                        // role.
                        boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(area.Owners.MasterRole); 
                        if (boEntity != null)
                        {
                            foreach (var guidParent in area.HierarchicalParents)
                            {
                                var parentArea = Proxy.EntityManager.GetEntity<IBOArea>(guidParent);
                                // If any hierarchical parent is itself a federated directory,
                                // nothing is shown. For example, a federated area nested in
                                // another federated area resolves to null.
                                if (parentArea != null && parentArea.IsFederatedDirectory)
                                {
                                    // Directly configuring a sub-area of a federated directory is forbidden
                                    boEntity = null;
                                    break; 
                                }
                            }
                        }
                    }
                }
            }

            if (boEntity != null)
            {
                // The expanded type follows the entity actually shown, not the requested one.
                m_expandedType = boEntity.Type;
            }
            return boEntity;
        }


        /// <summary>
        /// Previous plugin pages are disposed first. New ones are inserted from index 1 onward, or
        /// appended when the list is shorter than that.
        /// </summary>
        private void InsertPluginPages(IBOEntity boEntity, ref List<IConfigurationTabPage> pages)
        {
            // Previous plugin presenters are disposed and unsubscribed before new ones are made,
            // so each load owns only its own plugin pages.
            DisposePlugins();
            int priority = 1;

            var customPageService = Workspace.Services.Get<IConfigurationService>();
            if (customPageService != null)
            {
                IList<IEntityConfigurationPage> pageListBase = customPageService.AddAdditionnalConfigurationPages(boEntity, Workspace);
                if (pageListBase != null && pageListBase.Count > 0)
                {
                    foreach (IEntityConfigurationPage page in pageListBase)
                    {
                        var tabPage = new PluginContainerPagePresenter();
                        tabPage.Initialize(Workspace);
                        m_pluginPages.Add(tabPage);
                        m_configurationService.SubscribePage(tabPage);
                        tabPage.SetContent((IEntityConfigurationPage)page);
                        // Plugins go in from index 1 onward, capped at the list end. For example,
                        // with 3 service pages two plugins land at 1 and 2. With no service pages
                        // they land at 0 and then at 1, because the list has grown by one.
                        pages.Insert(Math.Min(priority++, pages.Count), tabPage);
                    }
                }
            }
        }

        private void ShowSelectedTab()
        {
            IConfigurationTabPage tabPageSelected = null;

            // First look if a previously visited tab is present
            foreach (IConfigurationTabPage tabPage in m_tabControl.Items)
            {
                // m_guidDefaultPage holds the last tab chosen for this entity type, or the
                // sub-entity page chosen by LoadConfig.
                if (m_guidDefaultPage.Equals(tabPage.Identifier))//mean last visited page is that page
                {
                    if (tabPage.IsTabVisible == false)
                    {
                        // The remembered tab is hidden, so the search stops and the fallback below
                        // decides.
                        break;
                    }//skip test because requested page is not displayed
                    tabPageSelected = tabPage;
                    break;
                }
            }

            foreach (IConfigurationTabPage tabPage in m_tabControl.Items)
            {
                // The first visible page that is still active is the fallback choice. Every page
                // is then deactivated, so only the chosen one is reactivated below.
                if (tabPage.IsTabVisible && tabPageSelected == null && tabPage.IsActive)//search last selected if last visit not found
                {
                    tabPageSelected = tabPage;
                }

                tabPage.IsActive = false;
            }

            // Show the selected tab or the first visible in the list if there is none
            if (tabPageSelected != null)
            {
                tabPageSelected.ForceReactivation();
                // When the choice is already selected, setting SelectedItem again would not raise
                // a change, so the page is applied directly.
                if (m_tabControl.SelectedItem == tabPageSelected)
                {
                    ApplyCurrentPage();
                }
                else
                {
                    m_tabControl.SelectedItem = tabPageSelected;
                }
            }
            else if (m_tabControl.SelectedItem != null)
            {
                // Keeps the existing selection when nothing better was found, reactivating it and
                // pushing it to the page.
                if (m_tabControl.SelectedItem is IConfigurationTabPage page)
                {
                    page.ForceReactivation();
                    ApplyCurrentPage();
                    return;
                }
            }
            else
            {
                // With no selection, the first page is used for a single-page custom task, or
                // whenever a page and at least one page exist.
                bool shouldSelfirstTab =
                    (m_expandedType is TaskCustomItem && m_configPages.Count == 1) || // IP crontroller custom configurations
                    (m_page != null && m_configPages.Count > 0); // Plugin can have more than one pages and no preferences pages

                if (shouldSelfirstTab)
                {
                    m_tabControl.SelectedItem = m_configPages[0];
                    return;
                }

                // Tab control has no pages. The right pane becomes empty
                if (m_page != null)
                {
                    // Nothing to show, so the page's current tab is cleared and the pane becomes
                    // empty.
                    m_page.CurrentTabPage = null;
                }
            }
        }

        private void SubscribeConfigToolService()
        {
            // Does nothing when Initialize found no configuration service.
            if (m_configurationService != null)
            {
                m_configurationService.ConfigurationChanged += OnTabConfigurationChanged;
                m_configurationService.ConfigurationUnchanged += OnTabConfigurationUnChanged;
            }
        }

        private void UnsubscribeConfigToolService()
        {
            if (m_configurationService != null)
            {
                m_configurationService.ConfigurationChanged -= OnTabConfigurationChanged;
                m_configurationService.ConfigurationUnchanged -= OnTabConfigurationUnChanged;
            }
        }

        private void UnsubscribeMultipleEntitiesContainerPagePresenter()
        {
            // The field is not cleared, so this stays safe to repeat. Removing handlers twice has
            // no effect.
            if (m_subscribedMultipleEntitiesContainerPagePresenter != null)
            {
                m_subscribedMultipleEntitiesContainerPagePresenter.InternalEntityChanged -= OnSubPageEntityChanged;
                m_subscribedMultipleEntitiesContainerPagePresenter.ContextMenuRequested -= OnModuleRightButtonDown;
            }
        }

        private void UpdateWatermark()
        {
            if (m_entity != null)
            {
                // Records the icon shown, so OnProxyEntityInvalidated can tell when the custom
                // icon really changed.
                m_customIcon = m_entity.CustomIcon;
            }
            // The image is taken from the Entity id, which is Guid.Empty when nothing is shown.
            m_watermark.Source = EntityImage.GetLargeImage(Proxy, Entity, true);
        }
        #endregion

        #region Private - Variables

        /// <summary>
        /// Obtained in Initialize. It supplies pages, counts their references, stores default pages
        /// and reports dirty state.
        /// </summary>
        private IConfigurationService m_configurationService;

        private bool m_disposed;

        /// <summary>
        /// The custom icon last applied to the watermark. LoadConfig resets it to Guid.Empty.
        /// </summary>
        private Guid m_customIcon;

        /// <summary>
        /// The resolved entity whose pages are shown. It may differ from the id that was requested.
        /// </summary>
        private IBOEntity m_entity;

        /// <summary>
        /// True while pages are being built. Selection handling and ApplyCurrentPage are suppressed
        /// while it is set.
        /// </summary>
        private bool m_isLoadingPages;

        private IConfigurationPage m_page;

        /// <summary>
        /// Does not include the entity plugins
        /// </summary>
        private readonly Dictionary<EntityType, List<ICustomConfigPage>> m_dicEntityTypePluginPages =
            new Dictionary<EntityType, List<ICustomConfigPage>>();

        /// <summary>
        /// Presenters created by InsertPluginPages and owned by this control. They are disposed on
        /// the next insert or on Dispose.
        /// </summary>
        private readonly List<IConfigurationTabPage> m_pluginPages = new List<IConfigurationTabPage>();

        /// <summary>
        /// Key for default-page lookup. It is either an EntityType or a TaskCustomItem for custom
        /// tasks.
        /// </summary>
        private Enum m_expandedType = EntityType.Role;

        /// <summary>
        /// Identifier of the tab ShowSelectedTab tries first.
        /// </summary>
        private Guid m_guidDefaultPage = Guid.Empty;

        /// <summary>
        /// Cleared while OnTabControlSelectionChanged runs, so its own selection changes do not
        /// re-enter it.
        /// </summary>
        private bool m_handleSelection = true;

        /// <summary>
        /// The only container whose InternalEntityChanged and ContextMenuRequested events are
        /// currently handled.
        /// </summary>
        private IMultipleEntitiesContainerPagePresenter m_subscribedMultipleEntitiesContainerPagePresenter;
        #endregion

        #region OnEventHandlers

        private void OnSubPageEntityChanged(object sender, EventArgs e)
        {
            var page = sender as ConfigurationSubPagePresenter;
            if (page != null)
            {
                var selection = new List<Guid>();
                m_statusBar.LoadEntity(page.Entity);
                // An empty sub-entity guid clears the selection instead of selecting Guid.Empty.
                if (page.EntityGuid != Guid.Empty)
                {
                    selection.Add(page.EntityGuid);
                }

                // The watermark shows the sub page's entity instead of the main one until the next
                // UpdateWatermark.
                m_watermark.Source = EntityImage.GetLargeImage(Proxy, page.EntityGuid, true);

                // Update selection on pages on entity change in sub page
                m_page.SelectedEntities = selection;
            }
        }

        private void OnModuleRightButtonDown(object sender, System.EventArgs e)
        {
            var page = sender as ConfigurationSubPagePresenter;
            if (page != null)
            {                
                var menu = new System.Windows.Controls.ContextMenu { FlowDirection = TLanguage.CultureFlowDirection };
                var selection = new List<Guid>();
                if(page.EntityGuid != Guid.Empty)
                {
                    selection.Add(page.EntityGuid);
                }
                // The context carries the sub page's view, the page and the selected id for the
                // actions service.
                var context = new ConfigurationContextualActionContext(page.SpecificPage,m_page, selection);
                var actionsService = Workspace.Services.Get<IContextualActionsService>();

                // Only maintenance-group actions are offered. A missing actions service yields no
                // items.
                var maintenanceItemActions = actionsService?.GetActionItems(Lantedor.Platform.Interfaces.ContextualActions.ContextualActionGroups.Maintenance, context);

                var items = actionsService?.BuildMenuItems(maintenanceItemActions, context);

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        menu.Items.Add(item);
                    }
                }

                // The menu opens only when at least one item was built.
                if (menu.Items.Count > 0)
                {
                    menu.IsOpen = true;
                }
            }
        }

        #endregion OnEventHandlers

        private static bool FilterPageLoadException(System.Exception ex)
        {
            // Logging and dumping failures are swallowed, so the filter itself never throws.
            try
            {
                GlobalLogManager.GetClassLogger(typeof(RightPane)).Fail(ex.ToString());
                // Dumps are written only when the configuration setting below is turned on.
                if(RightPaneConfigSection.Default.DumpOnRightPaneLoadFailure)
                    MemoryDumpManager.CreateCrashDump(ex);
            }
            catch
            {                
            }

            // Always true, so the guarded catch handles every exception that reaches it.
            return true;
        }

        /// <summary>
        /// A configuration section read from the "GeneralSettings" container. Its default name is
        /// configToolRightPane.
        /// </summary>
        [ConfigurationClass(DefaultName = "configToolRightPane")]
        public class RightPaneConfigSection
        {
            /// <summary>
            /// Resolved once when the class is first used and shared through Default.
            /// </summary>
            private readonly static SectionContainer<RightPaneConfigSection> m_section =
                GlobalConfigurationManager.Instance.GetSectionContainer<RightPaneConfigSection>("GeneralSettings");

            public static RightPaneConfigSection Default => m_section.Section;

            /// <summary>
            /// Off by default, so failed page loads are only logged unless this is enabled.
            /// </summary>
            [ConfigurationProperty(DefaultValue = false)]
            public bool DumpOnRightPaneLoadFailure { get; set; }
        }
    }
}
