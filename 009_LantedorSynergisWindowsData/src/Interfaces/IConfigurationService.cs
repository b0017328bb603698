using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Platform.Windows.Data.Interfaces.Wizards;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.CopyConfig;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Windows.Controls.CustomWindow;
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Workspace.Services;
using Platform.Interfaces.UI.Pages;

namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    ///     Service offering configuration features.
    /// </summary>
    public interface IConfigurationService : IService
    {
        #region Properties

        /// <summary>
        ///     Returns true if something was modified that required a commit.
        /// </summary>
        bool IsConfigurationDirty { get; }

        /// <summary>
        ///     Is the remote configuration tool is being invoked?
        /// </summary>
        bool RemoteConfig { get; }

        #endregion

        #region Events

        /// <summary>
        /// Will be raised on either IsDirty or Committed, to let listener know they should call <see cref="AddAdditionnalConfigurationPages"/>
        /// </summary>
        event EventHandler<AddAdditionalConfigurationPageEventArgs> AddAdditionalConfigurationPages;

        /// <summary>
        ///     Event raised when the configuration has been changed
        /// </summary>
        event EventHandler ConfigurationChanged;

        /// <summary>
        ///     Event raised when the configuration has not changed
        /// </summary>
        event EventHandler ConfigurationUnchanged;

        /// <summary>
        /// Raised without event data, unlike the configuration change events above, so a listener
        /// has to query the service itself for the current state after it fires.
        /// </summary>
        event EventHandler TaskChanged;

        #endregion

        #region Subpages

        /// <summary>
        /// Adds an additionnal configuration page to the configuration tool using the given workspace.
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="workspace">The workspace in which to create the configuration page.</param>
        /// <returns>An additionnal configuration page</returns>
        IList<IEntityConfigurationPage> AddAdditionnalConfigurationPages(IBOEntity entity, IWorkspace workspace);

        #endregion

        #region Authorization

        /// <summary>
        /// Can the current user alter the entities in the specified partition, suitable for entities other
        /// than those of authorization types
        /// </summary>
        /// <param name="currentUserGuid"></param>
        /// <param name="entities">the entities we want to know if able to modify</param>
        /// <param name="partition">the partition involved - the target partition when inserting or moving</param>
        /// <param name="insert">true if a user is adding one or more items to the specified partition</param>
        /// <returns>true if the current user in the specified partition can add, delete or modify any of the specified entities</returns>
        bool CanAlterEntitiesInPartition(Guid currentUserGuid, IList<IBOEntity> entities, IBOPartition partition, bool insert);

        /// <summary>
        ///     Can the currently selected entities be deleted?
        /// </summary>
        /// <returns>True if the selected entities can be deleted</returns>
        bool CanDeleteSelectedEntities();

        #endregion

        #region Commit

        /// <summary>
        ///     Commit the changes made to the configuration.
        /// </summary>
        void Commit();

        #endregion

        #region Factories

        /// <summary>
        ///     Create the adequate config control for the specified entity type
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <returns>An <see cref="IConfigurationTabPage" /> or null if no registered control for the specified type exists</returns>
        IConfigurationTabPage CreateConfigurationControl(EntityType entityType);

        /// <summary>
        /// Create the CopyConfig provider for the specified entity type
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <returns>An <see cref="ICopyConfigProvider"/> or null if no provider interested in this entity type exists</returns>
        ICopyConfigProvider CreateCopyConfigProvider(EntityType entityType);

        /// <summary>
        ///     Create the adequate drilldown control for the specified entity type
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <returns>An <see cref="IDrillDown" /> or null if no registered control for the specified type exists</returns>
        IDrillDown CreateEntityDrillDown(EntityType entityType);

        /// <summary>
        /// Create a window for the manual operation whose source (from context) is the
        /// source provided
        /// </summary>
        /// <param name="source">the source (from context) of the desired operation</param>
        /// <returns></returns>
        CustomWindow CreateEntityActionDlg(Guid source);

        /// <summary>
        /// Create a window for manual operations by entity, action and custom button (the provided
        /// context button must be associated with an <see cref="ActionDefinition" /> containing an
        /// OperationalActionDefinition
        /// </summary>
        /// <param name="source">the action's <see cref="ActionDefinition" /> from-context-button the administrator must use</param>
        /// <param name="uniqueId">The unique ID of the action definition to use.</param>
        /// <returns>a CustomWindow that can be displayed</returns>
        CustomWindow CreateEntityActionDlg(Guid source, int uniqueId);

        /// <summary>
        ///     Create the adequate wizard for the specified entity type
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <returns>An <see cref="IAddEntityWizardStateMachine" /> or null if no registered control for the specified type exists</returns>
        IAddEntityWizardStateMachine CreateEntityWizard(EntityType entityType);

        /// <summary>
        /// Create the adequate wizard for the specified custom entity type
        /// </summary>
        /// <param name="customEntityType">Custom entity type.</param>
        /// <returns>An <see cref="IAddEntityWizardStateMachine" /> or null if no registered control for the specified type exists</returns>
        IAddEntityWizardStateMachine CreateCustomEntityWizard(Guid customEntityType);

        /// <summary>
        ///     Create the adequate wizard for the specified role sub Type
        /// </summary>
        /// <param name="roleSubType">The role sub Type</param>
        /// <returns>An <see cref="IAddEntityWizardStateMachine" /> or null if no registered control for the specified type exists</returns>
        IAddEntityWizardStateMachine CreateRoleWizard(Guid roleSubType);

        /// <summary>
        /// Runs a wizard to create an entity.
        /// </summary>
        /// <param name="machine">The wizard state machine.</param>
        /// <param name="displayNewEntityOnSuccess">Indicates whether we want to display the entity once valid.</param>
        /// <param name="preferredPageToDisplay">The page to display when opening the settings after the entity creation.</param>
        /// <returns>The entity Guid if the wizard successfully completed. Guid.Empty otherwise.</returns>
        Guid RunWizardStateMachine(IWizardStateMachine machine, bool displayNewEntityOnSuccess, IConfigurationPage preferredPageToDisplay = null);

        #endregion

        #region Methods

        /// <summary>
        ///     Set the config tool UI to the specified entity type.
        /// </summary>
        /// <param name="entity">Entity guid.</param>
        bool DisplayEntity(Guid entity);

        /// <summary>
        ///     Set the config tool UI to display the specified page
        /// </summary>
        /// <param name="customItem">The target configuration page</param>
        void DisplayPage(TaskCustomItem customItem);

        /// <summary>
        ///     Terminates the edition of the current entity.
        /// </summary>
        /// <returns>True if validation were successful</returns>
        bool? EndModifications();

        /// <summary>
        /// Gets a facade to monitor and work on task items
        /// </summary>
        /// <returns></returns>
        TaskItemsMonitorUserFacade GetTaskItemsMonitorFacade();
        

        /// <summary>
        ///     Reload the current entity if needed.
        /// </summary>
        void ReloadEntity();

        /// <summary>
        /// Registers a custom configuration page into the Configuration Tool.
        /// </summary>
        /// <param name="configPage">The custom configuration page.</param>
        void RegisterConfigPage(ICustomConfigPage configPage);

        /// <summary>
        ///     This function can be called to register additional configuration tabs that will be added to every
        ///     configuration control in the system.
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <param name="configurationControl">The configuration control type</param>
        void RegisterConfigurationControl(EntityType entityType, Type configurationControl);

        /// <summary>
        ///     Registers a CopyConfig provider for the specified entity type.
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <param name="provider">The provider type</param>
        void RegisterCopyConfigProvider(EntityType entityType, Type provider);

        /// <summary>
        /// Unregister an ICopyConfigProvider
        /// </summary>
        /// <param name="provider">the provider that was registered</param>
        void UnregisterCopyConfigProvider(Type provider);

        /// <summary>
        ///     This function can be called to register a drilldown that will be available in the log viewer when opening an entry
        ///     related to the specified entity type.
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <param name="drillDown">The drilldown</param>
        void RegisterEntityDrillDown(EntityType entityType, Type drillDown);

        /// <summary>
        ///     This function can be called to register an Add new entity wizard
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <param name="wizard">The wizard.</param>
        void RegisterEntityWizard(EntityType entityType, Type wizard);

        /// <summary>
        ///     This function can be called to register an Add new custom entity wizard
        /// </summary>
        /// <param name="customEntityType">CustomEntityType Guid.</param>
        /// <param name="wizard">The wizard.</param>
        void RegisterCustomEntityWizard(Guid customEntityType, Type wizard);

        /// <summary>
        /// Lets a caller check before calling RegisterCustomEntityWizard or
        /// CreateCustomEntityWizard, which is keyed by the same custom entity type Guid and returns
        /// null when no wizard is registered for it.
        /// </summary>
        bool IsCustomEntityWizardRegistered(Guid customEntityType);

        /// <summary>
        ///     This function can be called to register an entity-specific configuration task page that will be available in
        ///     the config tool for all entities of the the specified type.
        /// </summary>
        /// <param name="type">Entity type.</param>
        void RegisterConfigurationPage(Type type);

        /// <summary>
        ///     This function can be called to unregister an entity-specific configuration task page that will be available in
        ///     the config tool for all entities of the the specified type.
        /// </summary>
        /// <param name="type">Entity type.</param>
        void UnregisterConfigurationPage(Type type);

        /// <summary>
        ///     Discard the changes made to the configuration.
        /// </summary>
        void Rollback();

        /// <summary>
        /// Show the modal window at the database level
        /// </summary>
        void ShowDatabaseActionStatusDialog();

        /// <summary>
        /// Shows the troubleshooter for a set of entities given as a list.  Enables changing privileges for multiple entities
        /// at the same time.
        /// </summary>
        /// <param name="entities"></param>
        void ShowPrivilegesTroubleshooter(IList<Guid> entities);

        /// <summary>
        /// Unregisters a custom configuration page.
        /// </summary>
        /// <param name="configPage">The custom configuration page.</param>
        void UnregisterConfigPage(ICustomConfigPage configPage);

        /// <summary>
        ///     Unregister a configuration control.
        /// </summary>
        /// <param name="configurationControlType">Configuration control type.</param>
        void UnregisterConfigurationControl(Type configurationControlType);

        /// <summary>
        ///     This function can be called to register a custom page into the particular supported entity or category in the
        ///     configuration tool
        /// </summary>
        /// <param name="pageType">Page to be registered in configuration tool</param>
        /// <param name="entityTypes">List of entity Type supported for the custom page</param>
        /// <param name="category">The category of the sub page</param>
        void RegisterConfigurationSubPage(Type pageType, IEntityTypeCollectionData entityTypes, SubPagesCategory category = SubPagesCategory.None);

        /// <summary>
        /// Registers pages against a task item rather than against entity types. The params array
        /// lets one call register several page types, and an empty call registers none.
        /// </summary>
        void RegisterConfigurationSubPage(TaskCustomItem customItem, params Type[] pageTypes);

        /// <summary>
        ///     This function can be called to unregister a custom page from the configuration tool
        /// </summary>
        /// <param name="pageType">Page to be unregistered from configuration tool</param>
        void UnregisterConfigurationSubPage(Type pageType);

        /// <summary>
        ///     This function can be called to unregister a drilldown.
        /// </summary>
        /// <param name="drillDownType">The drilldown</param>
        void UnregisterDrillDown(Type drillDownType);

        /// <summary>
        ///     This function can be called to unregister a wizard.
        /// </summary>
        /// <param name="wizardType">The wizard.</param>
        void UnregisterWizard(Type wizardType);

        /// <summary>
        /// Returns the tab pages for one entity. With the default category of None, the category
        /// does not narrow the result. Pages returned here take part in the reference counting of
        /// AddRef and Release below.
        /// </summary>
        IList<IConfigurationTabPage> GetPages(Guid entityId, SubPagesCategory category = SubPagesCategory.None);
        /// <summary>
        /// Overload keyed by the task item used in the RegisterConfigurationSubPage overload that
        /// takes a task item and page types.
        /// </summary>
        IList<IConfigurationTabPage> GetPages(TaskCustomItem customItem);

        /// <summary>
        /// Get the default page for the specific entity
        /// </summary>
        /// <param name="value">The entity object</param>
        /// <returns>The default page id</returns>
        Guid GetDefaultPage(object value);

        /// <summary>
        /// Set the user defined default page (last visited page) for the specific entity
        /// </summary>
        /// <param name="value">The entity object</param>
        /// <param name="pageId">The default page id</param>
        void SetDefaultPage(object value, Guid pageId);

        /// <summary>
        /// Increment the reference count by 1 so that we know that the page is added and still in use
        /// </summary>
        /// <param name="pages">The list of pages to be increased by 1</param>
        void AddRef(IList<IConfigurationTabPage> pages);

        /// <summary>
        /// Decrement the reference count by 1 and dispose the page if necessary.
        /// </summary>
        /// <param name="pages">The list of pages to be decreased by 1</param>
        void Release(IList<IConfigurationTabPage> pages);

        /// <summary>
        /// Subscribes a single page, whereas AddRef and Release take page lists. Each call is
        /// expected to be paired with UnsubscribePage for the same page.
        /// </summary>
        void SubscribePage(IConfigurationTabPage page);

        /// <summary>
        /// Counterpart of SubscribePage. Call it with the same page instance that was subscribed.
        /// </summary>
        void UnsubscribePage(IConfigurationTabPage page);

        #endregion
    }
}
