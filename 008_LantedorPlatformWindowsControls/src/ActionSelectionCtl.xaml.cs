/*
 * Presents a list of action types the logged-on user may configure for a given ActionUsage and
 * hosts the configuration control for the chosen type. Initialize has to run first: it sets
 * Workspace and Proxy, subscribes to logon and fills the list, and the list is refilled after each
 * logon. Setting SelectedActionTypeItem, whether from the UI, UpdateAction or UpdateSource,
 * disposes the current config control and asks IActionService for a new one, which is initialized
 * with the shared m_action and shown in m_configCtlPresenter. Edits made in that control come back
 * through its Modified event, which refreshes the warnings and raises ActionModified.
 * RetrieveAction later reads the edited action back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Collections;
using Lantedor.Drawing;
using Lantedor.FeatureManagement;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.FileChache;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Actions;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Workspace;
using Lantedor.LicensePlateManagement.Common;
using ActionType = Lantedor.Synergis.Common.Enumerations.ActionType;
using Image = System.Drawing.Image;
using FeatureManager = Lantedor.Synergis.Windows.Data.FeatureManager;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for ActionSelectionCtl.xaml
    /// </summary>
    public partial class ActionSelectionCtl : IDisposable
    {
        /// <summary>
        /// Holds the type of the selected item, or None when nothing is selected; it is kept in
        /// step by OnSelectedActionTypeItemChanged and also reset directly by UpdateSource.
        /// </summary>
        public static readonly DependencyProperty ActionTypeProperty = DependencyProperty.Register(nameof(ActionType), typeof(ActionType), typeof(ActionSelectionCtl), new PropertyMetadata(ActionType.None));

        public static readonly DependencyProperty DisplayEmailNotConfiguredMessageProperty = DependencyProperty.Register(nameof(DisplayEmailNotConfiguredMessage), typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false));

        public static readonly DependencyProperty DisplayCustomActionNoUiComponentMessageProperty = DependencyProperty.Register(nameof(DisplayCustomActionNoUiComponentMessage), typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCompactProperty = DependencyProperty.Register(nameof(IsCompact), typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false, OnPropertyIsCompactChanged));

        public static readonly DependencyProperty IsEmailConfigurationValidProperty = DependencyProperty.Register(nameof(IsEmailConfigurationValid), typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(true));

        /// <summary>
        /// Every change of this value goes through OnSelectedActionTypeItemChanged, so assigning it
        /// rebuilds the hosted config control.
        /// </summary>
        public static readonly DependencyProperty SelectedActionTypeItemProperty = DependencyProperty.Register(nameof(SelectedActionTypeItem), typeof(ActionTypeItem), typeof(ActionSelectionCtl), new PropertyMetadata(null, OnPropertySelectedActionTypeItemChanged));

        /// <summary>
        /// Holds the names of recipients the user lacks access levels for, formatted into a
        /// localized message, or an empty string when every recipient passes.
        /// </summary>
        private static readonly DependencyProperty MissingPrivilegesErrorProperty = DependencyProperty.Register(nameof(MissingPrivilegesError), typeof(string), typeof(ActionSelectionCtl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Extension type filter for the access control unit query run in UpdateWarningMessages.
        /// </summary>
        private const byte SnmpExtensionType = 3;

        /// <summary>
        /// The action being edited; it is passed to new config controls and used for the validity
        /// and warning checks, and may be null.
        /// </summary>
        private RoutableAction m_action;

        /// <summary>
        /// The config control currently hosted. It is null when nothing is selected or the action
        /// service returns no control, and its Modified event stays subscribed only while it is
        /// held here.
        /// </summary>
        private IActionConfigCtl m_actionCtl;

        private ActionUsage m_actionUsage;

        private bool m_persistedHotAction;

        /// <summary>
        /// The ThreatLevelSet entry from the last list fill, kept so UpdateSource can switch its
        /// IsActive flag.
        /// </summary>
        private ActionTypeItem m_setThreatLevelItem;

        public ReadOnlyObservableCollection<ActionTypeItem> ActionItems { get; }

        public ActionType ActionType
        {
            get { return (ActionType)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }

        /// <summary>
        /// Used by some actions as the source event for setting output behavior.
        /// </summary>
        public EntityTypeData ConditionalEntityType { get; set; }

        public bool DisplayEmailNotConfiguredMessage
        {
            get { return (bool) GetValue(DisplayEmailNotConfiguredMessageProperty); }
            set { SetValue(DisplayEmailNotConfiguredMessageProperty, value); }
        }

        public bool DisplayCustomActionNoUiComponentMessage
        {
            get { return (bool) GetValue(DisplayCustomActionNoUiComponentMessageProperty); }
            set { SetValue(DisplayCustomActionNoUiComponentMessageProperty, value); }
        }

        /// <summary>
        /// Short-circuits to false when no config control exists, so Proxy is not touched before
        /// Initialize. Otherwise it requires the control's own validation, a valid email
        /// configuration when the email server is mandatory, and sufficient access levels for
        /// m_action.
        /// </summary>
        public bool IsActionConfigCtlStateValid => m_actionCtl != null && m_actionCtl.IsStateValid && (!IsEmailServerMandatory || IsEmailConfigurationValid) && Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(m_action);

        public bool IsEmailConfigurationValid
        {
            get { return (bool) GetValue(IsEmailConfigurationValidProperty); }
            set { SetValue(IsEmailConfigurationValidProperty, value); }
        }

        public bool IsCompact
        {
            get { return (bool) GetValue(IsCompactProperty); }
            set { SetValue(IsCompactProperty, value); }
        }

        public bool IsEmailServerMandatory { get; set; }

        public EntityTypeData SourceEntityType { get; set; }

        public EventTypeData SourceEventType { get; set; }

        public ReadOnlyObservableCollection<string> WarningMessages { get; }

        private string MissingPrivilegesError
        {
            get { return (string)GetValue(MissingPrivilegesErrorProperty); }
            set { SetValue(MissingPrivilegesErrorProperty, value); }
        }

        public ActionTypeItem SelectedActionTypeItem
        {
            get { return (ActionTypeItem)GetValue(SelectedActionTypeItemProperty); }
            set { SetValue(SelectedActionTypeItemProperty, value); }
        }

        /// <summary>
        /// Taken from the workspace in Initialize; the logon subscription and every security and
        /// entity lookup go through it.
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Raised after a new config control is installed, after that control reports a change, and
        /// when UpdateSource drops a threat-level action.
        /// </summary>
        public event EventHandler ActionModified;

        private readonly SortableObservableCollection<ActionTypeItem> m_actionItems = new SortableObservableCollection<ActionTypeItem>();

        private readonly ObservableCollection<string> m_warningMessages = new ObservableCollection<string>();

        /// <summary>
        /// The read-only wrappers let bindings observe changes to the private collections while
        /// only this class can change them.
        /// </summary>
        public ActionSelectionCtl()
        {
            ActionItems = new ReadOnlyObservableCollection<ActionTypeItem>(
                m_actionItems);
            WarningMessages = new ReadOnlyObservableCollection<string>(
               m_warningMessages);
            InitializeComponent();
        }

        /// <summary>
        /// Removes the logon handler, then disposes and detaches the config control and empties the
        /// presenter; on a second call no control is left to release.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeProxy();
            if (m_actionCtl != null)
            {
                if (m_actionCtl is IDisposable disposableActionCtl)
                {
                    disposableActionCtl.Dispose();
                }
                m_actionCtl.Modified -= OnActionConfigCtlModified;
                m_actionCtl = null;
                m_configCtlPresenter.Content = null;
            }
        }

        /// <summary>
        /// Static dependency property callbacks only forward to the instance handler when the
        /// sender is this control type.
        /// </summary>
        private static void OnPropertyIsCompactChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActionSelectionCtl thisAsActionSelectionCtl)
            {
                thisAsActionSelectionCtl.OnIsCompactChanged();
            }
        }

        private static void OnPropertySelectedActionTypeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActionSelectionCtl thisAsActionSelectionCtl)
            {
                thisAsActionSelectionCtl.OnSelectedActionTypeItemChanged();
            }
        }

        /// <summary>
        /// Warnings are refreshed before ActionModified is raised, so listeners see the current
        /// MissingPrivilegesError and WarningMessages.
        /// </summary>
        private void OnActionConfigCtlModified(object sender, EventArgs e)
        {
            UpdateWarningMessages();
            OnActionModified();
        }

        private void OnActionModified()
        {
            ActionModified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compact mode sizes the first row to its content; otherwise the row takes the remaining
        /// height.
        /// </summary>
        private void OnIsCompactChanged()
        {
            if (IsCompact)
            {
                m_firstRow.Height = GridLength.Auto;
            }
            else
            {
                m_firstRow.Height = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Privileges can differ after a new logon, so the list is rebuilt with the usage stored by
        /// Initialize.
        /// </summary>
        private void OnProxyLoggedOn(object sender, Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            FillActionsList(m_actionUsage);
        }

        private void OnSelectedActionTypeItemChanged()
        {
            ActionType = SelectedActionTypeItem != null ? SelectedActionTypeItem.ActionType : ActionType.None;
            // The old control is disposed and detached before a new one is created, so it can no
            // longer raise Modified into this control.
            if (m_actionCtl != null)
            {
                if (m_actionCtl is IDisposable disposableActionCtl)
                {
                    disposableActionCtl.Dispose();
                }
                m_actionCtl.Modified -= OnActionConfigCtlModified;
                m_actionCtl = null;
                m_configCtlPresenter.Content = null;
            }

            // Nothing is created before Initialize or when the selection is cleared, but warnings
            // are still refreshed at the end.
            if (Workspace != null && SelectedActionTypeItem != null)
            {
                // True only for a placeholder item whose type is CustomAction, which UpdateAction
                // builds for custom actions missing from the list.
                DisplayCustomActionNoUiComponentMessage = SelectedActionTypeItem is UnkownActionTypeItem unknown
                                                          && unknown.ActionType == ActionType.CustomAction;
                var actionService = Workspace.Services.Get<IActionService>();
                if (actionService != null)
                {
                    // When the service returns no control, the presenter stays empty, m_action is
                    // left as it was and ActionModified is not raised.
                    m_actionCtl = actionService.CreateControl(SelectedActionTypeItem, m_actionUsage);

                    if (m_actionCtl != null)
                    {
                        // A loaded action of the same type (and custom type) is kept so its settings
                        // reach the new control; otherwise a blank action of the new type is built.
                        if (m_action == null || m_action.ActionType != ActionType
                            || (m_action is CustomAction customAction && customAction.CustomActionType != SelectedActionTypeItem.CustomActionType))
                        {
                            m_action = ActionBuilder.Build(ActionType);
                        }
                        // Subscribing before Initialize means a Modified event raised while the
                        // control initializes is handled too.
                        m_actionCtl.Modified += OnActionConfigCtlModified;
                        m_actionCtl.Initialize(Workspace, m_action, m_actionUsage, m_persistedHotAction, SourceEntityType, SourceEventType, ConditionalEntityType);
                        m_configCtlPresenter.Content = m_actionCtl;
                        OnActionModified();
                    }
                }
            }

            UpdateWarningMessages();
        }

        /// <summary>
        /// The workspace is dereferenced here, so it must not be null. Selection changes made
        /// before this call create no config control.
        /// </summary>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, bool persistedHotAction = false)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            m_actionUsage = actionUsage;
            m_persistedHotAction = persistedHotAction;
            SubscribeProxy();
            FillActionsList(actionUsage);
        }

        /// <summary>
        /// Replaces the stored action with the control's current result; with no control the stored
        /// action becomes null.
        /// </summary>
        public RoutableAction RetrieveAction()
        {
            m_action = m_actionCtl?.RetrieveAction();
            return m_action;
        }

        /// <summary>
        /// Loads an existing action. A null or None action clears the selection, and the property
        /// callback then tears down the control while m_action keeps the passed value.
        /// </summary>
        public void UpdateAction(RoutableAction action)
        {
            m_action = action;
            if (m_action == null || m_action.ActionType == ActionType.None)
            {
                SelectedActionTypeItem = null;
            }
            else
            {
                // Same type already shown, so the existing config control takes the action without
                // being rebuilt; when no control exists only the stored action is updated.
                if (ActionType == m_action.ActionType)
                {
                    m_actionCtl?.UpdateAction(action);
                }
                else
                {
                    // Selecting a matching item runs the callback, which keeps m_action because
                    // its type matches, so the loaded settings reach the new control. For example,
                    // a custom action of custom type X skips items of custom type Y and selects
                    // the item of type X.
                    var actionTypeItem = m_actionItems.Where(x => x.ActionType == m_action.ActionType);
                    foreach (var item in actionTypeItem)
                    {
                        if (!(m_action is CustomAction customAction) || customAction.CustomActionType == item.CustomActionType)
                        {
                            SelectedActionTypeItem = item;
                            return;
                        }
                    }
                    
                    // When no item matches, the selection is cleared. A non-custom action stops
                    // here with nothing selected. An unlisted custom action gets a placeholder
                    // item, which is added to the list and selected.
                    SelectedActionTypeItem = null;
                    // The callback sets this flag only when an item is selected, so it is reset
                    // here explicitly after the selection is cleared.
                    DisplayCustomActionNoUiComponentMessage = false;
                    if (!(action is CustomAction unlistedCustomAction))
                    {
                        return;
                    }
                    var customActionItem = new UnkownActionTypeItem(unlistedCustomAction, Proxy);
                    if (customActionItem.ActionType == ActionType.CustomAction)
                    {
                        DisplayCustomActionNoUiComponentMessage = true;
                    }
                    m_actionItems.Add(customActionItem);
                    SelectedActionTypeItem = customActionItem;
                }
            }
        }

        /// <summary>
        /// Stores the new source and passes it to the hosted control, then enables or disables the
        /// threat-level item based on the source event.
        /// </summary>
        public void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType)
        {
            SourceEntityType = sourceEntityType;
            ConditionalEntityType = conditionalEntityType;
            SourceEventType = sourceEventType;
            if (m_actionCtl != null)
            {
                m_actionCtl.UpdateSource(SourceEntityType, SourceEventType, ConditionalEntityType);
            }
            if (SourceEventType != null && m_setThreatLevelItem != null)
            {
                // A threat-level-changed or change-requested source disables the set-threat-level
                // item, and any other event enables it again. A null source event leaves the item
                // as it is.
                if (SourceEventType.EventType == EventType.ThreatLevelChanged || SourceEventType.EventType == EventType.ThreatLevelChangedRequested)
                {
                    m_setThreatLevelItem.IsActive = false;
                    if (ActionType == ActionType.ThreatLevelSet)
                    {
                        // A threat-level action already chosen is dropped: the action and type are
                        // cleared, listeners are told, and clearing the selection then disposes
                        // the config control through the callback.
                        m_action = null;
                        ActionType = ActionType.None;
                        OnActionModified();
                        SelectedActionTypeItem = null;
                    }
                }
                else if (m_setThreatLevelItem != null)
                {
                    m_setThreatLevelItem.IsActive = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch; when there is no workspace or action service, the list
        /// stays empty. A descriptor is kept only if it is displayed and passes the access level,
        /// privilege, feature availability and feature flag checks, plus the per-type checks below.
        /// </summary>
        private void FillActionsList(ActionUsage actionUsage)
        {
            m_actionItems.Clear();
            if (Workspace != null)
            {
                var actionService = Workspace.Services.Get<IActionService>();
                if (actionService != null)
                {
                    var actionTypeDescriptors = actionService.GetActionTypes(actionUsage);
                    foreach (var actionTypeDescriptor in actionTypeDescriptors)
                    {
                        var actionType = actionTypeDescriptor.ActionType;
                        var isDisplayed = Proxy.SecurityManager.IsActionDisplayed(actionType);
                        if (isDisplayed)
                        {
                            var hasSufficientAccessLevels = Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(actionType);
                            if (hasSufficientAccessLevels
                                && Workspace.Privileges.HasPrivilege(actionType)
                                && FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(actionType)
                                && IsActionFeatureFlagsEnabled(actionType))
                            {
                                // Some types need extra privileges; continue skips the descriptor
                                // without adding an item.
                                switch (actionType)
                                {
                                    case ActionType.ChangeMapLevel:
                                        if (!Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
                                        {
                                            continue;
                                        }
                                        break;
                                    case ActionType.SendEntityToSecurityDesk:
                                        if (!Workspace.Privileges.HasPrivilege(Privilege.DisplayEntityInSecurityDesk))
                                        {
                                            continue;
                                        }
                                        if (!Workspace.Privileges.HasPrivilege(Privilege.AllowVideo))
                                        {
                                            continue;
                                        }
                                        break;
                                    case ActionType.CustomAction:
                                        // A custom action descriptor may name its own privilege,
                                        // and None means no extra check. When the configuration or
                                        // the descriptor is null, the item is kept.
                                        var customActionTypeDescriptor = Proxy.EntityManager.SystemConfiguration?.GetCustomActionTypeDescriptor(actionTypeDescriptor.CustomActionType);
                                        if (customActionTypeDescriptor != null)
                                        {
                                            customActionTypeDescriptor.GetPrivilege(out Privilege privilegeForTheAction);
                                            if (privilegeForTheAction != Privilege.None
                                           && !Workspace.Privileges.HasPrivilege(privilegeForTheAction))
                                            {
                                                continue;
                                            }
                                        }
                                        break;
                                }
                                ActionTypeItem item;
                                // Custom action items take their id, their invariant-culture name
                                // and an icon from the file cache; the icon is null when the file
                                // or image is missing.
                                if (actionTypeDescriptor.ActionType == ActionType.CustomAction)
                                {
                                    // The icon lookup is skipped when no descriptor is found, and
                                    // the fallback item is used instead.
                                    var customActionTypeDescriptor = ActionBuilder.GetCustomActionTypeDescriptor(actionTypeDescriptor.CustomActionType);

                                    var fileInfo = customActionTypeDescriptor != null ? Workspace.Proxy.FileCacheManager.GetFile(customActionTypeDescriptor.GetIconGuid()) : null;
                                    var image = fileInfo?.GetImage();

                                    var iconImage = image != null ? image.ToBitmapSource(null) : null;
                                    item = customActionTypeDescriptor != null ? new ActionTypeItem(customActionTypeDescriptor.Id, customActionTypeDescriptor.GetTypeName(CultureInfo.InvariantCulture), iconImage) : new ActionTypeItem(actionTypeDescriptor);
                                }
                                else
                                {
                                    item = new ActionTypeItem(actionTypeDescriptor);
                                }

                                // The ReadFromFieldedLPR item is still listed but made inactive
                                // when this feature flag is off.
                                if (actionType == ActionType.ReadFromFieldedLPR && !LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags.SharpBatchUpdater.Instance.IsSharpBatchUpdaterEnabled)
                                {
                                    item.IsActive = false;
                                }

                                if (actionType == ActionType.ThreatLevelSet)
                                {
                                    m_setThreatLevelItem = item;
                                }

                                m_actionItems.Add(item);
                            }
                        }
                    }
                    // Items are sorted by Name only after every item has been added.
                    m_actionItems.Sort(x => x.Name, ListSortDirection.Ascending);
                }
            }
        }
            
        /// <summary>
        /// Flattens all required privileges. The result is true when there are none, or when at
        /// least one privilege has all its flags enabled. Example: privilege A has flags f1 on and
        /// f2 off, giving false; privilege B has no flag entry, giving true; so the action is
        /// enabled.
        /// </summary>
        private bool IsActionFeatureFlagsEnabled (ActionType actionType)
        {
            List<Privilege> actionPrivileges = actionType.GetRequiredPrivileges().SelectMany(privilegeAccess => privilegeAccess.RequiredPrivileges).ToList();
            return !actionPrivileges.Any()
                || actionPrivileges.Any(IsPrivilegeFeatureFlagsEnabled);
        }

        /// <summary>
        /// A privilege with no entry, or with an empty flag array, counts as enabled; otherwise
        /// every associated flag must be enabled.
        /// </summary>
        private bool IsPrivilegeFeatureFlagsEnabled(Privilege privilege)
        {
            Dictionary<Privilege, AssociatedFeatureFlagAttribute[]> privilegesFeatureFlags = Privilege.GetPrivilegesFeatureFlags();
            if (privilegesFeatureFlags.ContainsKey(privilege))
            {
                AssociatedFeatureFlagAttribute[] featureFlagList = privilegesFeatureFlags[privilege];
                if (featureFlagList.Any())
                {
                    return featureFlagList.All(flag => FeatureManager.FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(flag));
                }
            }

            return true;
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
            }
        }

        private void UpdateWarningMessages()
        {
            // With no action, the previous MissingPrivilegesError and warning list are left
            // unchanged.
            if (m_action == null)
            {
                return;
            }

            // Collects the ids of recipients the logged-on user lacks access levels for, given the
            // action's type.
            IList<Guid> missingPrivileges = new List<Guid>();
            foreach (var recipient in m_action.AllRecipients)
            {
                if (!Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(recipient, m_action.ActionType))
                {
                    missingPrivileges.Add(recipient);
                }
            }

            if (missingPrivileges.Count > 0)
            {
                StringBuilder entityNameWithInsufficientAccessLevel = new StringBuilder();
                foreach (var privilege in missingPrivileges)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(privilege);
                    // Ids that no longer resolve to an entity are skipped. If none resolve, the
                    // message is formatted with an empty name list.
                    if (entity != null)
                    {
                        if (entityNameWithInsufficientAccessLevel.Length > 0)
                        {
                            entityNameWithInsufficientAccessLevel.Append(", ");
                        }
                        entityNameWithInsufficientAccessLevel.Append(entity.Name);
                    }
                }
                MissingPrivilegesError = string.Format(TLanguage.GetString(8484), entityNameWithInsufficientAccessLevel);
            }
            else
            {
                MissingPrivilegesError = string.Empty;
            }

            // Warnings are rebuilt from scratch on every call.
            m_warningMessages.Clear();
            // Runs only for Monitorings or ClientEvents usage with SnmpAlert selected. A query
            // capped at one result checks whether any unit with that extension type exists, and if
            // one does, a localized warning is added.
            if ((m_actionUsage == ActionUsage.Monitorings || m_actionUsage == ActionUsage.ClientEvents) &&
                SelectedActionTypeItem?.ActionType == ActionType.SnmpAlert)
            {
                var entityQuery = new AccessControlUnitPageQuery()
                {
                    MaxResultsCount = 1,
                    ExtensionType = SnmpExtensionType
                };
                var result = Proxy.EntityManager.ExecuteEntityQuery(entityQuery);
                if (result.ResultCount > 0)
                {
                    m_warningMessages.Add(TLanguage.GetString(9228));
                }
            }
        }
    }
}
