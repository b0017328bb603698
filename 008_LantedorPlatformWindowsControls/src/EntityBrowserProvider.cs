/*
 * Abstract base for the data providers behind an entity browser. It keeps the browser's items in
 * step with entity changes reported by the datastore proxy. Initialize stores the workspace, proxy
 * and presenter and subscribes to the proxy's logoff, invalidate, add and remove events. Those
 * events may arrive off the dispatcher thread, so each private handler moves its work onto the
 * provider's Dispatcher, checks IsDisposed there, and then calls a virtual async counterpart. For
 * invalidations, the changed flags are merged into one EntityUpdateInfo per entity and re-queried,
 * and UpdateItems tells the presenter whether its view must refresh. The class also decides which
 * entities may be inserted and filters entity-type collections by security, feature availability
 * and displayability; derived classes must call OnRefreshing and OnRefreshed around a refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Deriving from DispatcherObject ties Dispatcher to the thread that created the provider.
    /// Every proxy event handler below routes its work back to that thread.
    /// </summary>
    public abstract class EntityBrowserProvider : DispatcherObject, IDisposable
    {
        #region Variables

        /// <summary>
        /// Makes Subscribe attach the proxy handlers at most once; Unsubscribe resets it so a later
        /// Subscribe can attach them again.
        /// </summary>
        private bool m_isSubscribed;
        /// <summary>
        /// Backing field for RequiresRefresh; change it only through the property so the change
        /// event and the querying guard apply.
        /// </summary>
        private bool m_requiresRefresh;

        /// <summary>
        /// Left to derived classes; Dispose drops the reference.
        /// </summary>
        protected ListCollectionView? m_view;

        #endregion

        #region Properties

        public abstract IEntityTypeCollectionData DefaultEntityTypes { get; }

        public abstract bool IsExcludedCheckedItemsSupported { get; }

        public abstract bool IsHierarchical { get; }

        /// <summary>
        /// The constructor takes its default collection view from this sequence.
        /// OnProxyEntityInvalidated does nothing while the sequence is empty.
        /// </summary>
        public abstract IEnumerable<BrowserItem> Items { get; }

        public bool AllowSharedEntities
        {
            // With no presenter yet, shared entities count as allowed; once Initialize has run,
            // the presenter decides.
            get { return Presenter == null || Presenter.AllowSharedEntities; }
        }

        public bool AllowSynchronizedEntities
        {
            get { return Presenter == null || Presenter.AllowSynchronizedEntities; }
            // Before Initialize there is no presenter, so the assigned value is discarded and the
            // getter keeps returning true.
            set
            {
                if (Presenter != null)
                    Presenter.AllowSynchronizedEntities = value;
            }
        }

        public virtual bool CanFilterOfflineEntities
        {
            get { return true; }
        }

        public List<ExternalSystemType> EntityOwnerTypes { get; set; }

        /// <summary>
        /// Unlike the allow flags above, this dereferences Presenter without a null check, so it
        /// works only after Initialize. The proxy invalidation filter reads it too.
        /// </summary>
        public IEntityTypeCollectionData EntityTypes
        {
            get { return Presenter.EntityTypes; }
        }

        public List<Guid>? ExcludedEntities { get; set; }

        public virtual UserControl? ExpansionSite { get { return null; } }

        public virtual DataTemplate? ExtendedInfoTemplate { get { return null; } }

        public bool IsDisposed { get; private set; }

        public bool IsFiltered { get; protected set; }

        public bool IsRefreshing { get; private set; }

        public virtual bool IsReloadPageAutomaticly { get { return false; } }

        public bool IsUpdatingItems { get; protected set; }

        public bool RequiresRefresh
        {
            get { return m_requiresRefresh; }
            protected set
            {
                // The event fires only on a real change; assigning the current value does nothing.
                if (value != m_requiresRefresh)
                {
                    // A request to set the flag while the presenter is querying is dropped, so the
                    // flag stays false and no event fires; clearing it is never blocked. Example:
                    // flag false, IsQuerying true, assign true → still false, no event.
                    if (value && Presenter.IsQuerying)
                        return;

                    m_requiresRefresh = value;
                    if (RequiresRefreshChanged != null)
                        RequiresRefreshChanged(this, EventArgs.Empty);
                }
            }
        }

        public StringSearchMode SearchMode
        {
            // Fixed at Begin; derived classes cannot change it.
            get { return StringSearchMode.Begin; }
        }

        public bool ShowLogicalId { get; set; }

        /// <summary>
        /// Indicates whether the browser supports drag and drop operations.
        ///
        /// By default, it is false.
        /// To activate this feature for a specific browser, override the Property of your provider and return true.
        /// </summary>
        public virtual bool SupportsDragDrop
        {
            get { return false; }
        }

        public virtual bool SupportSorting
        {
            get { return true; }
        }

        /// <summary>
        /// The base returns null rather than an empty list, so callers must handle null unless a
        /// derived class overrides this.
        /// </summary>
        public virtual IList<BrowserItem> this[Guid id]
        {
            get { return null; }
        }

        public virtual bool UseDataVirtualization
        {
            get { return false; }
        }

        public virtual ICollectionView View
        {
            get { return null; }
        }

        /// <summary>
        /// Presenter, Proxy and Workspace are set only by Initialize. Members that dereference
        /// Presenter or Workspace directly need Initialize to have run first.
        /// </summary>
        protected EntityBrowserPresenter Presenter { get; private set; }
        protected IDatastoreProxy? Proxy { get; private set; }
        protected IWorkspace Workspace { get; private set; }

        #endregion

        #region Events

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;
        public event EventHandler<EntityBrowserErrorEventArgs> Error;
        public event EventHandler<ItemsAddedEventArgs>? ItemsAdded;
        public event EventHandler? Refreshed;
        public event EventHandler? Refreshing;
        public event EventHandler? RequiresRefreshChanged;

        #endregion

        #region Construction

        /// <summary>
        /// Items is abstract and is read here from the base constructor, so the derived getter runs
        /// before the derived constructor body. It must work with only the derived field
        /// initializers applied. Only a ListCollectionView default view receives the item comparer;
        /// any other view kind is left unsorted.
        /// </summary>
        protected EntityBrowserProvider()
        {
            if (CollectionViewSource.GetDefaultView(Items) is ListCollectionView defaultView)
                defaultView.CustomSort = new EntityBrowserItemComparer();
        }

        #endregion

        #region Functions

        public abstract void AddItem(BrowserItem item);

        public abstract void ClearItems();

        public abstract bool Contains(Guid id);

        public abstract Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct);

        public abstract void RemoveItem(BrowserItem item);

        public abstract bool TryGetValue(Guid id, out IList<BrowserItem> items);

        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running Dispose(false) again after an
            // explicit dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On an explicit dispose this detaches the proxy handlers, clears the items and drops the
        /// view; from the finalizer it only marks the provider disposed. Dispatched handler work
        /// already queued checks IsDisposed when it runs, so it does nothing after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeProxy();

                ClearItems();

                m_view = null;
            }

            IsDisposed = true;
        }

        ~EntityBrowserProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Hook for derived classes to change a search query before it is launched; the base does
        /// nothing.
        /// </summary>
        public virtual void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
        }

        /// <summary>
        /// Wraps the query in event args and raises BeforeQueryLaunched; with no subscribers
        /// nothing happens.
        /// </summary>
        protected void OnBeforeQueryLaunched(IEntityQuery query)
        {
            if (BeforeQueryLaunched != null)
            {
                BeforeQueryLaunched(this, new BeforeQueryLaunchedEventArgs(query));
            }
        }

        /// <summary>
        /// Wraps the error in event args and raises Error; with no subscribers nothing happens.
        /// </summary>
        protected void OnError(EntityBrowserError error)
        {
            if (Error != null)
            {
                Error(this, new EntityBrowserErrorEventArgs(error));
            }
        }

        protected void OnItemsAdded(IList<BrowserItem> items)
        {
            ItemsAdded?.Invoke(this, new ItemsAddedEventArgs(items));
        }

        /// <summary>
        /// The base ignores added entities; derived classes override this to insert new items.
        /// </summary>
        protected virtual Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true when the presenter's view must be refreshed. It prefetches the updated
        /// entities so GetEntity can find them, and turns each visible entity's changed flags into
        /// merged update records. It also builds a second query of the flags to reload. That query
        /// runs before UpdateItems so the items read fresh data. It returns false right away when
        /// there is no proxy or no items.
        /// </summary>
        protected virtual async Task<bool> OnProxyEntityInvalidated(EntityInvalidatedEventArgs e)
        {
            if (Proxy == null || !Items.Any())
                return false;

            // Prefetch all involved entities
            var prefetchQuery = new EntityGuidQuery();
            var updateItems = new List<EntityUpdateInfo>();
            await PrefetchHelper.PrefetchEntitiesStandardAsync(Proxy, e.Updates.Select(c => c.EntityGuid), ValidFlags.Standard);

            foreach (var update in e.Updates)
            {
                var entityGuid = update.EntityGuid;
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                // Entities not found after the prefetch, and entities hidden from the UI, are
                // skipped entirely and never reach the update list.
                if (entity != null && entity.HiddenFromUI == false)
                {
                    var updateFlag = update.ValidFlag;
                    var processedFlags = ValidFlags.None;

                    // First the primary flags
                    if (updateFlag.HasFlag(ValidFlags.Extended))
                    {
                        MergeUpdateItems(updateItems, entityGuid, ValidFlags.Extended, e.IsLocalUpdate, e.IsRollbackUpdate);
                        processedFlags |= ValidFlags.Extended;
                    }

                    if (updateFlag.HasFlag(ValidFlags.StandardBasic))
                    {
                        MergeUpdateItems(updateItems, entityGuid, ValidFlags.StandardBasic, e.IsLocalUpdate, e.IsRollbackUpdate);
                        processedFlags |= ValidFlags.StandardBasic;
                    }

                    if (updateFlag.HasFlag(ValidFlags.Logical))
                    {
                        MergeUpdateItems(updateItems, entityGuid, ValidFlags.Logical, e.IsLocalUpdate, e.IsRollbackUpdate);
                        processedFlags |= ValidFlags.Logical;
                    }

                    // The Custom flag is merged only for schedulable entities; for any other type,
                    // a Custom change is left to the browser-item check below.
                    if (updateFlag.HasFlag(ValidFlags.Custom) && entity.Type == EntityType.SchedulableEntity)
                    {
                        MergeUpdateItems(updateItems, entityGuid, ValidFlags.Custom, e.IsLocalUpdate, e.IsRollbackUpdate);
                        processedFlags |= ValidFlags.Custom;
                    }

                    // For users, UserCardholderConfiguration is added to the reload flags only. It
                    // is not merged into updateItems, so it is reloaded without being raised on
                    // items.
                    if (updateFlag.HasFlag(ValidFlags.StandardBasic) && entity.Type == EntityType.User)
                    {
                        processedFlags |= ValidFlags.UserCardholderConfiguration;
                    }

                    // A CanAdd change is merged only when the entity passes CanInsertEntity, such
                    // as not excluded, of a shown type and subtype, and allowed as shared or
                    // synchronized.
                    if (updateFlag.HasFlag(ValidFlags.CanAdd) && CanInsertEntity(entity))
                    {
                        MergeUpdateItems(updateItems, entityGuid, ValidFlags.CanAdd, e.IsLocalUpdate, e.IsRollbackUpdate);
                        processedFlags |= ValidFlags.CanAdd;
                    }

                    // Now the flags that need to read from browser items
                    processedFlags |= ProcessInvalidateForBrowserItemFlags(entityGuid, updateItems, updateFlag, e.IsLocalUpdate, e.IsRollbackUpdate);

                    // Special case for roles, whose associated root area may be shown in the browser.
                    if (entity is IBORole role)
                        processedFlags |= ProcessInvalidateForBrowserItemFlags(role.AssociatedRootArea, updateItems, updateFlag, e.IsLocalUpdate, e.IsRollbackUpdate);

                    // Special case for federated areas, whose master role may be shown in the browser.
                    if (updateFlag.HasFlag(ValidFlags.Federation) && entity.Type == EntityType.Area)
                    {
                        var federatedArea = entity as IBOArea;
                        if (federatedArea != null && federatedArea.IsFederatedDirectory)
                            processedFlags |= ProcessInvalidateForBrowserItemFlags(federatedArea.Owners.MasterRole, updateItems, updateFlag, e.IsLocalUpdate, e.IsRollbackUpdate);
                    }

                    // MemberCount is never reloaded through this query, even when it changed.
                    processedFlags &= ~(ValidFlags.MemberCount);

                    // An entity with no remaining flags adds nothing to the reload query.
                    if (processedFlags != 0)
                        prefetchQuery.AddQuery(entityGuid, update.EntityType, processedFlags);
                }
            }

            // Nothing is queried or updated unless at least one record was merged. Example: a
            // Federation-only change on an entity with no browser item merges nothing, so the
            // method returns false.
            if (updateItems.Count > 0)
            {
                if (prefetchQuery.QueryData.Count > 0)
                    await Proxy.EntityManager.EntityQueryAsync(prefetchQuery);
                return UpdateItems(updateItems);
            }

            return false;
        }

        /// <summary>
        ///  Looks for browser items of the given entity that monitor at least one of the changed flags,
        ///  and merges the matching flags into the updates.
        /// </summary>
        /// <param name="flag">Change flags that we are processing</param>
        /// <returns> The ValidFlags</returns>
        private ValidFlags ProcessInvalidateForBrowserItemFlags(Guid guid, List<EntityUpdateInfo> updateItems, ValidFlags flag, bool isLocalUpdate, bool isRollbackUpdate)
        {
            if (Contains(guid) && TryGetValue(guid, out var browserItems))
            {
                browserItems = new List<BrowserItem>(browserItems);

                foreach (var item in browserItems)
                {
                    // Have at least one match
                    if (flag.HasAtLeastOneFlag(item.MonitoredValidFlags))
                    {
                        MergeUpdateItems(updateItems, guid, item.MonitoredValidFlags & flag, isLocalUpdate, isRollbackUpdate);
                        return item.MonitoredValidFlags & flag;
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Works in two passes: it first collects the removed guids this provider holds, then
        /// removes every browser item of each one through the presenter. It does nothing without a
        /// proxy.
        /// </summary>
        protected virtual Task OnProxyEntityRemoved(EntityRemovedEventArgs e)
        {
            if (Proxy == null)
                return Task.CompletedTask;

            var toRemove = new List<Guid>();
            foreach (var update in e.Updates)
            {
                var entityGuid = update.EntityGuid;

                if (Contains(entityGuid))
                    toRemove.Add(entityGuid);
            }

            foreach (var entityGuid in toRemove)
            {
                if (TryGetValue(entityGuid, out var itemsToRemove))
                {
                    // Indexes run from the last item down, which keeps the earlier indexes valid
                    // should removing an item shrink this list.
                    for (int i = itemsToRemove.Count - 1; i >= 0; i--)
                    {
                        var item = itemsToRemove[i];
                        if (item != null)
                        {
                            // Special case handling relations since entity can have super many children.
                            var parentItem = item.Parent;
                            // A child item is first unlinked from its parent. OnRelationRemoved
                            // then lets a paged parent reload, so the page is not left empty.
                            if (parentItem != null && parentItem.Children != null)
                            {
                                parentItem.RemoveChild(item);
                                OnRelationRemoved(parentItem);
                            }

                            Presenter.RemoveMember(item, false, true);
                        }
                    }
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// On logoff every item is dropped; derived classes may override to do more.
        /// </summary>
        protected virtual void OnProxyLoggedOff(LoggedOffEventArgs e)
        {
            ClearItems();
        }

        /// <summary>
        /// A child class must call this method when it has finished Refreshing.
        /// </summary>
        protected void OnRefreshed()
        {
            // Clearing RequiresRefresh is never blocked by the querying guard, so after a refresh
            // the flag is always false.
            RequiresRefresh = false;
            IsRefreshing = false;

            if (Refreshed != null)
                Refreshed(this, EventArgs.Empty);
        }

        /// <summary>
        /// A child class must call OnRefreshing when it starts refreshing, in order to work properly.
        /// </summary>
        protected void OnRefreshing()
        {
            // IsRefreshing stays true until the derived class calls OnRefreshed.
            IsRefreshing = true;

            if (Refreshing != null)
                Refreshing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Proxy event entry point; it shares the name of the virtual method but not its signature.
        /// On the dispatcher thread it runs at once, otherwise it is queued at Normal priority.
        /// IsDisposed is checked when the work runs, not when the event fires.
        /// </summary>
        private void OnProxyEntityAdded(object sender, EntityAddedEventArgs e)
        {
            void Exec()
            {
                if (!IsDisposed)
                    OnProxyEntityAdded(e).FireAndForget();
            }

            if (Dispatcher.CheckAccess())
                Exec();
            else
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)Exec);
        }

        /// <summary>
        /// Filters on the raising thread before any dispatch, keeping updates whose type the
        /// browser shows. Role updates are also kept when areas are shown, since roles can lead to
        /// area items. Example: shown types {Area}, updates for Role and Door → only the Role
        /// update goes on. If nothing remains, no work is queued.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            var updatesToKeep = new List<EventUpdateData>();
            foreach (var u in e.Updates)
            {
                if (EntityTypes.Contains(u.EntityType) ||
                   (u.EntityType == EntityType.Role && EntityTypes.Contains(EntityType.Area)))
                {
                    updatesToKeep.Add(u);
                }
            }

            if (updatesToKeep.Count == 0)
                return;

            async Task Exec()
            {
                if (IsDisposed)
                    return;

                // The filtered updates go into new event args that keep the local and rollback
                // markers. A true result makes the presenter rebuild its view.
                if (await OnProxyEntityInvalidated(new EntityInvalidatedEventArgs(updatesToKeep, e.IsLocalUpdate, e.IsRollbackUpdate)))
                    Presenter.RefreshView();
            }

            if (Dispatcher.CheckAccess())
                Exec().FireAndForget();
            else
                Dispatcher.InvokeAsync(() => Exec().FireAndForget());
        }

        /// <summary>
        /// Same dispatch pattern as the add handler: run now on the dispatcher thread, otherwise
        /// queue it, and skip it if disposed by then.
        /// </summary>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            void Exec()
            {
                if (!IsDisposed)
                    OnProxyEntityRemoved(e).FireAndForget();
            }

            if (Dispatcher.CheckAccess())
                Exec();
            else
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)Exec);
        }

        /// <summary>
        /// Logoff is handled through the same dispatch pattern; the virtual handler here is
        /// synchronous.
        /// </summary>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            void Exec()
            {
                if (!IsDisposed)
                    OnProxyLoggedOff(e);
            }

            if (Dispatcher.CheckAccess())
                Exec();
            else
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)Exec);
        }

        /// <summary>
        /// This function must be called by the provider event when items are unlinked from an item having
        /// many children to avoid the list from being empty without finding another item model.
        ///
        /// The function calls RequestRefresh on the parent when it is a page item that can show more.
        /// </summary>
        protected void OnRelationRemoved(BrowserItem parentItem)
        {
            if (parentItem is PageBrowserItem pageItem)
            {
                if (pageItem.CanShowMore)
                {
                    pageItem.RequestRefresh();
                }
            }
        }

        /// <summary>
        /// Builds a new collection; a null input gives an empty one. Each type must pass
        /// FilterEntityType. For custom entities with listed custom types, only types whose
        /// descriptor has the Entity capability are kept, and plain CustomEntity is not added. With
        /// no proxy, the default descriptor is used. Other types keep their subtype guids and their
        /// filtered byte subtypes.
        /// </summary>
        public static IEntityTypeCollectionData FilterEntityTypes(IDatastoreProxy? proxy, IEntityTypeCollectionData entityTypes)
        {
            var filteredEntityTypes = new EntityTypeCollectionData();

            if (entityTypes != null)
            {
                EntityTypeCollectionData types = new EntityTypeCollectionData(entityTypes);

                foreach (var type in types)
                {
                    byte[] filteredSubtypes;

                    if (!FilterEntityType(proxy, type, entityTypes[type], out filteredSubtypes))
                        continue;

                    if (type == EntityType.CustomEntity && types.CustomTypes.Count > 0)
                    {
                        foreach (Guid ctid in types.CustomTypes)
                        {
                            CustomEntityTypeDescriptor ctDesc = proxy?.EntityManager.SystemConfiguration.GetCustomEntityTypeDescriptor(ctid) ?? CustomEntityTypeDescriptor.Default;

                            if (ctDesc.HasCapability(CustomEntityTypeCapabilities.Entity))
                                filteredEntityTypes.Add(EntityType.CustomEntity, ctid);
                        }
                        // Skips the final Add, so a custom entity entry with no qualifying custom
                        // type does not appear at all.
                        continue;
                    }
                    else
                    {
                        var subTypes = entityTypes.GetSubTypeGuids(type);
                        if (subTypes.Any())
                            filteredEntityTypes.Add(type, subTypes);
                    }

                    filteredEntityTypes.Add(type, filteredSubtypes);
                }
            }

            return filteredEntityTypes;
        }

        /// <summary>
        /// A null item is rejected; otherwise the item's entity goes through CanInsertEntity.
        /// </summary>
        public virtual bool CanAddItem(BrowserItem item)
        {
            if (item == null)
                return false;

            return CanInsertEntity(item.Entity);
        }

        /// <summary>
        /// Checks run in order and the first failure rejects: null, excluded guid, type not shown,
        /// then subtype rules, then the shared and synchronized allowances. An empty subtype list
        /// accepts every subtype. Example: shown Door with no subtypes → any door passes, unless it
        /// is shared and shared entities are not allowed.
        /// </summary>
        public virtual bool CanInsertEntity(IBOEntity entity)
        {
            if (entity == null)
                return false;

            if (ExcludedEntities != null)
            {
                if (ExcludedEntities.Contains(entity.EntityGuid))
                    return false;
            }

            if (!Presenter.EntityTypes.Contains(entity.Type))
                return false;

            if (entity.Type == EntityType.Role)
            {
                // For roles, we must check the role subtype.
                // A list called EntityTypes.RoleTypes is passed down if we need to filter per specific role subtypes.
                IBORole role = entity as IBORole;
                // Roles are filtered by role type only when RoleTypes is non-empty; an entity
                // typed Role that is not an IBORole is rejected.
                if (role == null || ((EntityTypes.RoleTypes.Count > 0) && !EntityTypes.Contains(EntityType.Role, role.RoleType)))
                    return false;
            }
            else if (entity.Type == EntityType.CustomEntity)
            {
                // For Custom entities, we check for the custom entity type guid.
                IBOCustomEntity customEntity = entity as IBOCustomEntity;
                if (customEntity == null || ((Presenter.EntityTypes.CustomTypes.Count > 0) && !Presenter.EntityTypes.CustomTypes.Contains(customEntity.CustomEntityType)))
                    return false;
            }
            else if (entity.Type != EntityType.Application)
            {
                var subTypes = Presenter.EntityTypes[entity.Type];

                if (subTypes.Count > 0 && !subTypes.Contains(entity.SubType))
                {
                    return false;
                }
            }

            if (!AllowSharedEntities && entity.Shared)
            {
                return false;
            }

            if (!AllowSynchronizedEntities && entity.Synchronised)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base locates nothing and returns -1; derived classes override this to find and show
        /// the item.
        /// </summary>
        public virtual Task<int> EnsureVisibleAsync(Guid id, Guid specificPartition, CancellationToken ct = default)
        {
            return Task.FromResult(-1);
        }

        public virtual void Cancel()
        {
        }

        public virtual void CheckAll()
        {
        }

        /// <summary>
        /// Building is left to the workspace's IEntityBrowserService; with no such service this
        /// returns null, so callers must handle null.
        /// </summary>
        public virtual BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            var entityBrowserService = Workspace.Services.Get<IEntityBrowserService>();

            if (entityBrowserService != null)
                return (BrowserItem)entityBrowserService.BuildItem(entity, Presenter);

            return null;
        }

        public virtual IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            return entityTypes;
        }

        public virtual void FilterAdvancedSearchResults(EntityQueryCompletedEventArgs e)
        {
        }

        /// <summary>
        /// A collection holding only None means every type. It expands to each queryable entity
        /// definition except Partition, with no subtypes. Any other input is copied with Partition
        /// removed. Example: {Door, Partition} → {Door}. A null input throws.
        /// </summary>
        public virtual IEntityTypeCollectionData GetQueryableEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            if (entityTypes == null)
                throw new ArgumentNullException(nameof(entityTypes));

            var queryableTypes = new EntityTypeCollectionData();

            if (entityTypes.Count == 1 && entityTypes.First() == EntityType.None)
            {
                foreach (EntityType type in Enum.GetValues(typeof(EntityType)))
                {
                    if (type == EntityType.Partition)
                        continue;

                    var definition = GlobalTypes.GetEntityDefinition(type);
                    if (definition != null && definition.IsQueryable)
                        queryableTypes.Add(type, Array.Empty<byte>());
                }
            }
            else
            {
                queryableTypes.AddRange(entityTypes);
                queryableTypes.Remove(EntityType.Partition);
            }

            return queryableTypes;
        }

        /// <summary>
        /// The base always reports no indexes.
        /// </summary>
        public virtual void IndexesOf(Guid id, out IList<int> indexes)
        {
            indexes = new List<int>();
        }

        /// <summary>
        /// The fields must be set first: UpdateShowLogicalId needs Workspace, and Subscribe needs
        /// Proxy. Subscribe does nothing when the workspace has no proxy.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace, EntityBrowserPresenter presenter)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            Presenter = presenter;
            UpdateShowLogicalId();
            Subscribe();
        }

        protected virtual void InsertItems(IEnumerable<KeyValuePair<Guid, Guid>> items)
        {
        }

        public virtual bool IsSelectable(BrowserItem item)
        {
            return true;
        }

        /// <summary>
        /// True when the item has a parent chain and either no direct parent or a parent that is
        /// not checked.
        /// </summary>
        public virtual bool IsUncheckedByParent(BrowserItem item)
        {
            return item.GetParents() != null && (item.Parent == null || !item.Parent.IsChecked);
        }

        public virtual void RefreshView()
        {
        }

        /// <summary>
        /// The base checks for cancellation once and reports success without changing any item.
        /// </summary>
        public virtual Task<bool> SetCheckedItemsAsync(IEnumerable<Guid> checkedItems, IEnumerable<Guid> uncheckedItems, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Does nothing without a proxy or when already subscribed.
        /// </summary>
        public void Subscribe()
        {
            if (Proxy != null && !m_isSubscribed)
            {
                SubscribeProxy();
                m_isSubscribed = true;
            }
        }

        public virtual void UncheckAll()
        {
        }

        /// <summary>
        /// Detaches even when not subscribed, since removing a handler that was never attached has
        /// no effect.
        /// </summary>
        public void Unsubscribe()
        {
            UnsubscribeProxy();
            m_isSubscribed = false;
        }

        /// <summary>
        /// Maps the allow flags onto query state rules: an allowed state is left undefined, and a
        /// disallowed one must be off. When both areas and roles are shown, federated entities are
        /// excluded.
        /// </summary>
        protected void ApplyQueryStates(EntityPageQuery query)
        {
            if (AllowSynchronizedEntities)
                query.State.StateIsUndefined(States.Synchronized);
            else
                query.State.StateMustBeOff(States.Synchronized);

            if (AllowSharedEntities)
                query.State.StateIsUndefined(States.Shared);
            else
                query.State.StateMustBeOff(States.Shared);

            if (EntityTypes.Contains(EntityType.Area) && EntityTypes.Contains(EntityType.Role))
                query.State.StateMustBeOff(States.Federated);
        }

        /// <summary>
        /// Uses this provider's proxy for the security check of the static overload.
        /// </summary>
        public virtual IEntityTypeCollectionData FilterEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            return FilterEntityTypes(Proxy, entityTypes);
        }

        /// <summary>
        /// Keeps at most one record per guid. An existing record is removed, its flags are ORed
        /// into the new ones, and the result is added at the end; the local and rollback markers
        /// come from this call. Example: {G, Extended} then merge G with Logical → one record {G,
        /// Extended|Logical}.
        /// </summary>
        protected void MergeUpdateItems(List<EntityUpdateInfo> entityUpdates, Guid entityGuid, ValidFlags flags, bool isLocalUpdate, bool isRollbackUpdate)
        {
            var existingUpdates = new List<EntityUpdateInfo>(entityUpdates);
            foreach (var existing in existingUpdates)
            {
                if (existing.EntityGuid.Equals(entityGuid))
                {
                    flags |= existing.ValidFlags;
                    entityUpdates.Remove(existing);
                    break;
                }
            }

            entityUpdates.Add(new EntityUpdateInfo(entityGuid, flags, isLocalUpdate, isRollbackUpdate));
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Asks for the browser's default flags for every given entity; derived classes can widen
        /// or narrow this.
        /// </summary>
        protected virtual void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            foreach (var entity in entities)
            {
                query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.EntityBrowserDefault);
            }
        }

        /// <summary>
        /// Prefetches in stages. It first asks for CanAdd on every guid with type None. Then it
        /// requests the default browser flags for returned entities found in the entity manager,
        /// then their dependencies. Cancellation is checked between stages but not passed to the
        /// queries. With no guids nothing is queried and null is returned. Proxy must be set
        /// whenever guids are given.
        /// </summary>
        public async Task<IEnumerable<Guid>> PrefetchEntitiesAsync(IEnumerable<Guid> entityGuids, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();

            var entities = new List<IBOEntity>();
            var query = new EntityGuidQuery();

            foreach (var entityGuid in entityGuids)
            {
                query.AddQuery(entityGuid, EntityType.None, ValidFlags.CanAdd);
            }

            WFEntityQueryResult queryResult = null;
            if (query.QueryData.Count > 0)
            {
                queryResult = await TaskEx.NoCapture(Proxy.EntityManager.EntityQueryAsync(query));
                ct.ThrowIfCancellationRequested();
            }

            var results = queryResult?.Results;
            if (results != null && queryResult.ResultCount > 0)
            {
                query = new EntityGuidQuery();

                foreach (var guid in results)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    if (entity != null)
                        entities.Add(entity);
                }

                PopulatePrefetchQuery(entities, query);

                if (query.QueryData.Count > 0)
                {
                    await TaskEx.NoCapture(Proxy.EntityManager.EntityQueryAsync(query));
                    ct.ThrowIfCancellationRequested();
                }

                await TaskEx.NoCapture(PrefetchDependencies(entities, ct));
                ct.ThrowIfCancellationRequested();
            }

            // Awaits above do not resume on the captured context, so this switches back to the
            // dispatcher thread before the caller continues.
            await TaskEx.SwitchToThread(Dispatcher);
            return results;
        }

        /// <summary>
        /// Hook for derived classes to load related entities after the main prefetch; the base does
        /// nothing.
        /// </summary>
        protected virtual Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Raises Invalidated with the update's flags on a copy of the entity's item list. It asks
        /// for a refresh when the current user's Custom data changed, or when running state changed
        /// while offline entities are hidden. Example: RunningState change, offline entities hidden
        /// → true even with no items.
        /// </summary>
        protected virtual bool UpdateItem(IBOEntity entity, EntityUpdateInfo update)
        {
            bool requiresRefresh = entity.EntityGuid == Proxy.CurrentUserGuid && update.ValidFlags.HasFlag(ValidFlags.Custom);

            if (!TryGetValue(entity.EntityGuid, out var browserItems))
                return requiresRefresh;

            browserItems = new List<BrowserItem>(browserItems);
            foreach (var item in browserItems)
            {
                item.RaiseInvalidated(update.ValidFlags);
            }

            if (update.ValidFlags.HasFlag(ValidFlags.RunningState) && !Presenter.AreOfflineEntitiesShown)
                requiresRefresh = true;

            return requiresRefresh;
        }

        /// <summary>
        /// IsUpdatingItems is true while the loop runs. Entities no longer in the entity manager
        /// are skipped, and one refresh request from any item makes the result true.
        /// </summary>
        protected virtual bool UpdateItems(IEnumerable<EntityUpdateInfo>? updates)
        {
            if (Proxy == null || updates == null)
                return false;

            bool requiresRefresh = false;
            IsUpdatingItems = true;

            foreach (var update in updates)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(update.EntityGuid);
                if (entity != null)
                    requiresRefresh |= UpdateItem(entity, update);
            }

            IsUpdatingItems = false;
            return requiresRefresh;
        }

        /// <summary>
        /// Does nothing before Initialize or when the UserInteraction options are missing;
        /// otherwise copies ShowLogicalId from them.
        /// </summary>
        protected void UpdateShowLogicalId()
        {
            if (Workspace == null)
                return;

            var options = Workspace.Options["UserInteraction"];
            if (options != null)
                ShowLogicalId = (bool)options["ShowLogicalId"];
        }

        /// <summary>
        /// Starts with the given subtypes copied. It rejects types the security manager hides
        /// (checked only when a proxy is given), types whose feature is unavailable, and types not
        /// displayed. Device subtypes are kept only when their parent unit type is available, and
        /// none left rejects the type. An Application entry with no subtypes is expanded to every
        /// displayable application type.
        /// </summary>
        private static bool FilterEntityType(IDatastoreProxy? proxy, EntityType entityType, List<byte> subtypes, out byte[] filteredSubtypes)
        {
            filteredSubtypes = subtypes.ToArray();

            if ((proxy != null && !proxy.SecurityManager.IsEntityTypeDisplayed(entityType)) || !FeatureAvailabilityManager.Instance.IsAvailable(entityType))
                return false;

            var definition = GlobalTypes.GetEntityDefinition(entityType);
            if (!definition.IsDisplayed)
                return false;

            if (entityType == EntityType.Device && filteredSubtypes.Length != 0)
            {
                var availableSubtypes = new List<byte>();
                foreach (byte subtype in filteredSubtypes)
                {
                    var deviceType = (DeviceType)subtype;
                    if (FeatureAvailabilityManager.Instance.IsAvailable(deviceType.GetParentUnitType()))
                        availableSubtypes.Add(subtype);
                }

                if (availableSubtypes.Count == 0)
                    return false;

                filteredSubtypes = availableSubtypes.ToArray();
            }
            else if (entityType == EntityType.Application && filteredSubtypes.Length == 0)
            {
                var displayableSubtypes = new List<byte>();
                foreach (var applicationType in Enum.GetValues(typeof(ApplicationType)).OfType<ApplicationType>())
                {
                    if (applicationType.IsDisplayable())
                        displayableSubtypes.Add((byte)applicationType);
                }

                filteredSubtypes = displayableSubtypes.ToArray();
            }

            return true;
        }

        /// <summary>
        /// Attaches the same four handlers that UnsubscribeProxy detaches; keep both lists in step.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff += OnProxyLoggedOff;
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityAdded += OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff -= OnProxyLoggedOff;
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityAdded -= OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
            }
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// AsyncResult that carries the found Index along with the callback and state.
        /// </summary>
        protected sealed class EnsureVisibleAsyncResult : AsyncResult
        {
            public int Index { get; set; }

            public EnsureVisibleAsyncResult(AsyncCallback callback, object state)
                : base(callback, state)
            {
            }
        }

        /// <summary>
        /// Immutable change record, one per entity in the lists built by MergeUpdateItems.
        /// </summary>
        protected sealed class EntityUpdateInfo
        {
            public Guid EntityGuid { get; private set; }

            public bool IsLocal { get; private set; }

            public bool IsRollback { get; private set; }

            public ValidFlags ValidFlags { get; private set; }

            public EntityUpdateInfo(Guid entityGuid, ValidFlags validFlags, bool isLocal, bool isRollback)
            {
                EntityGuid = entityGuid;
                ValidFlags = validFlags;
                IsLocal = isLocal;
                IsRollback = isRollback;
            }

            /// <summary>
            /// The text shows the guid, flags and IsLocal, but not IsRollback.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}, {1}, IsLocal={2}", EntityGuid, ValidFlags, IsLocal);
            }
        }

        #endregion
    }
}
