using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Browser item class for Partitions and Cardholders
    /// </summary>
    public abstract class AccessRightBrowserItem : BrowserItem
    {
        /// <summary>The "can change accepted" property</summary>
        public static readonly System.Windows.DependencyProperty CanChangeAcceptedProperty = System.Windows.DependencyProperty.Register("CanChangeAccepted", typeof(bool), typeof(AccessRightBrowserItem), new PropertyMetadata(false));

        /// <summary>The "display admin" property</summary>
        public static readonly DependencyProperty DisplayAdminProperty = DependencyProperty.Register("DisplayAdmin", typeof(bool), typeof(AccessRightBrowserItem), new PropertyMetadata(false));

        /// <summary>The "first ancestor with access name" property</summary>
        private static readonly DependencyPropertyKey FirstAncestorImagePropertyKey = DependencyProperty.RegisterReadOnly("FirstAncestorImage", typeof(ImageSource), typeof(AccessRightBrowserItem), new PropertyMetadata());

        /// <summary>The "first ancestor with access name" property</summary>
        private static readonly DependencyPropertyKey FirstAncestorNamePropertyKey = DependencyProperty.RegisterReadOnly("FirstAncestorName", typeof(string), typeof(AccessRightBrowserItem), new PropertyMetadata());

        /// <summary>The "has inheritance" property</summary>
        private static readonly DependencyPropertyKey HasInheritancePropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("HasInheritance", typeof(bool), typeof(AccessRightBrowserItem), new PropertyMetadata(false));

        /// <summary>The "is accepted" property</summary>
        public static readonly System.Windows.DependencyProperty IsAcceptedUserProperty = DependencyProperty.Register("IsAcceptedUser", typeof(bool), typeof(AccessRightBrowserItem), new PropertyMetadata(false));

        /// <summary>The Partition associated to the BrowserItem</summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition m_partition;

        /// <summary>Determines if Partitio item checkbox are not static accross all items</summary>
        protected bool m_isInternalPartitionAdminCheck;

        /// <summary>
        /// Gets value specifying if user can modify the access of the item
        /// </summary>
        public abstract bool CanUserModifyPartition { get; }

        /// <summary>
        /// Gets the scope of the EntityID that will be used to filter the valid flags
        /// </summary>
        public override Lantedor.Synergis.Common.Enumerations.ValidFlags MonitoredValidFlags
        {
            get
            {
                // The flag value is fixed for every access-right item, whatever entity or
                // privileged entity it shows.
                return (Lantedor.Synergis.Common.Enumerations.ValidFlags)1704103;
            }
        }
        /// <summary>
        /// Gets the "can change accepted" value.
        /// </summary>
        public bool CanChangeAccepted
        {
            get
            {
                return (bool)GetValue(AccessRightBrowserItem.CanChangeAcceptedProperty);
            }
            private set
            {
                SetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.CanChangeAcceptedProperty, value);
            }
        }

        /// <summary>
        /// Gets the "first ancestor with access image" value.
        /// </summary>
        public System.Windows.Media.ImageSource FirstAncestorImage
        {
            get
            {
                return (System.Windows.Media.ImageSource)GetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.FirstAncestorImagePropertyKey.DependencyProperty);
            }
            private set
            {
                // A read-only dependency property can only be written through its key, so only
                // this class can set it.
                SetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.FirstAncestorImagePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the "first ancestor with access name" value.
        /// </summary>
        public string FirstAncestorName
        {
            get
            {
                return (string)GetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.FirstAncestorNamePropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.FirstAncestorNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the "has inheritance" value.
        /// </summary>
        public bool HasInheritance 
        {
            get
            {
                return (bool)GetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.HasInheritancePropertyKey.DependencyProperty);
            }
            protected set
            {
                SetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.HasInheritancePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the "is accepted" value.
        /// </summary>
        public bool IsAcceptedUser
        {
            get
            {
                return (bool)GetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.IsAcceptedUserProperty);
            }
            protected set
            {
                SetValue(Lantedor.Platform.Windows.Controls.AccessRightBrowserItem.IsAcceptedUserProperty, value);
            }
        }

        /// <summary>
        /// Determines if the access through a user group parent
        /// </summary>
        public bool AccessDefinedThroughUnavailableAncestor { get; protected set; }

        /// <summary>
        /// Determines if the treeView is refreshing 
        /// </summary>
        public bool IsRefreshing { get; protected set; }

        /// <summary>The privileged entity associated to the BrowserItem</summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges PrivilegedEntity { get; set; }

        /// <summary>
        /// Gets the Guid used to detect equality between two browser items
        /// </summary>
        protected override string UniqueIdentifier
        {
            get
            {
                // The flat view keeps the raw identifier, so items compare there exactly as in the
                // base class.
                if (this.Presenter.ViewType == typeof(EntityBrowserFlatView))
                {
                    return base.UniqueIdentifier;
                }

                // The prefix depends only on the entity's guid, so two items for the same guid
                // still match. For example, raw "X" becomes " 10 X", or " 11 X" for the system
                // partition.
                var rawGuid = base.UniqueIdentifier;
                if (Entity != null && Entity.EntityGuid == Lantedor.Synergis.Common.Guids.SystemPartition)
                {
                    return " 11 " + rawGuid;
                }
                return " 10 " + rawGuid;
            }
        }
        /// <summary>
        /// Gets the Entity as Partition
        /// </summary>
        public virtual Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition Partition
        {
            get
            {
                // The cast result is cached once it is non-null. If the entity is not a partition,
                // the cast is retried on every call and null is returned.
                if (this.m_partition == null && Proxy != null)
                {
                    this.m_partition = this.m_boEntity as Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition;
                }
                return this.m_partition;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRightBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="boEntity">The BO entity.</param>
        public AccessRightBrowserItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity boEntity, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity)
        {
            // This must be set before the refresh starts below, because RefreshAsync reads it to
            // look up access.
            this.PrivilegedEntity = privilegedEntity;
            // A placeholder child is added so the item starts with one child before its real
            // children are loaded.
            Children.Add(Lantedor.Platform.Windows.Controls.BrowserItem.Empty);
            // A constructor cannot await, so the first refresh runs detached. The item can be
            // shown before its check state and inheritance text arrive.
            Lantedor.Threading.Tasks.TaskEx.FireAndForget(RefreshAsync(false));
        }

        /// <summary>
        /// Called when property IsPartitionAdmin change
        /// </summary>
        /// <param name="dep">The dependency.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsPartitionAdminChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            var item = dep as AccessRightBrowserItem;
            if (item != null)
            {
                item.OnIsPartitionAdminChanged();
            }
        }

        /// <summary>
        /// Called when [after is checked changed].
        /// </summary>
        protected override void OnAfterIsCheckedChanged()
        {
        }

        /// <summary>
        /// Fires when [is checked changed].
        /// </summary>
        protected override void OnIsCheckedChanged()
        {
            base.OnIsCheckedChanged();
            // IsAcceptedUser follows IsChecked on every change, including changes made during a
            // refresh.
            this.IsAcceptedUser = IsChecked;
            //If the item is refreshing, we don't do anything
            if (this.IsRefreshing || m_isInternalCheck || Presenter.IsRefreshing)
            {
                return;
            }

            Lantedor.Threading.Tasks.TaskEx.FireAndForget(ProcessCheckStateChange(this.IsAcceptedUser));
        }

        /// <summary>
        /// Fires when [is expanded changed].
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            base.OnIsExpandedChanged();

            // Partition access is only updated on expand, not on collapse.
            if (IsExpanded)
            {
                // Get access information
                var accessView = (Presenter.Provider as EntityBrowserAccessRightsView);
                if (accessView != null)
                {
                    accessView.UpdatePartition(Partition, true, false);
                }
            }
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public virtual async System.Threading.Tasks.Task RefreshAsync(bool refreshPartialCheck, Lantedor.Platform.Windows.Controls.PartitionData partitionData = null)
        {
            //Run on the threadpool
            await BrowserItem.ThreadPool.RunAsync(async () =>
            {
                // This is null when the entity is not an IBOPrivilegedEntity. The per-user lookup
                // is then used instead of the administrator shortcut.
                var privilegedEntity = PrivilegedEntity as Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPrivilegedEntity;

                var accessView = Presenter.Provider as EntityBrowserAccessRightsView;
                if (accessView != null)
                {
                    // Only views of this type are told about the refresh. StartRefresh runs on the
                    // UI thread.
                    await this.Dispatcher.InvokeAsync(accessView.StartRefresh);
                }

                // While this is true, check and partition-admin changes are ignored, so loading
                // state never writes access.
                this.IsRefreshing = true;
                this.AccessDefinedThroughUnavailableAncestor = false;
                bool canModifyPartition = false;
                bool hasAncestorsRepresentation = false;
                bool isAcceptedUser = false;
                string ancestorRepresentation = null;
                bool isCheckable = false;
                bool? isPartialChecked = null;
                System.Windows.Media.Imaging.BitmapImage firstAncestorImage = null;

                try
                {
                    var partition = this.Partition;
                    if (accessView != null && partition != null)
                    {
                        // Administrators are always shown as accepted. canModifyPartition stays
                        // false and no inheritance text is built, so the item is not checkable.
                        if (privilegedEntity != null && privilegedEntity.IsAdministrator)
                        {
                            isAcceptedUser = true;
                        }
                        else
                        {
                            // get all partition info (synchronous)
                            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.PartitionAccessInfo accessInfo = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
                            isAcceptedUser = accessInfo.HasAccess;
                            // Editing needs all three: no unavailable ancestor, an editable state,
                            // and modify rights for the logged-on user.
                            canModifyPartition = !accessInfo.HasUnavailableAncestor && accessInfo.CanEditState && this.CanUserModifyPartition;
                            //Get all user groups
                            ancestorRepresentation = GetAncestorsRepresentation(accessInfo, out firstAncestorImage); // get all user group string representation for partition (synchronous)
                            // This is also true when the text is the unavailable-ancestor message
                            // rather than a group list.
                            hasAncestorsRepresentation = ancestorRepresentation.Length > 0;
                        }

                        //Switch to the main thread
                        await this.Dispatcher.InvokeAsync(() =>
                        {
                            // The item is made checkable before IsChecked is set. The real value
                            // from canModifyPartition is applied after the partial state is known.
                            IsCheckable = true;
                            try
                            {
                                //Set this is a UI change, not an actual change to the data
                                this.Presenter.IsCheckingInternal = true;
                                this.m_isInternalCheck = true;
                                //And then apply the info
                                IsChecked = isAcceptedUser;
                            }
                            finally
                            {
                                this.Presenter.IsCheckingInternal = false;
                                this.m_isInternalCheck = false;
                            }
                        });
                        
                        // This is only stored here; it is applied on the UI thread together with
                        // the other values.
                        isCheckable = canModifyPartition;

                        if (refreshPartialCheck)
                        {
                            // An empty set is passed, so the partial-check state is recomputed
                            // from this partition with nothing visited yet.
                            accessView.UpdateTreeWith(this.Partition, new System.Collections.Generic.HashSet<System.Guid>());
                        }

                        // The partial state is read from the view's set after any recomputation
                        // above.
                        isPartialChecked = accessView.PartiallyCheckedPartitions.Contains(partition.EntityGuid);
                    }
                }
                finally
                {
                    // This is cleared even if the access lookup throws. The values below are still
                    // applied, using their defaults.
                    this.IsRefreshing = false;
                }

                //Switch to the main thread for the UI changes
                await Lantedor.Threading.Tasks.TaskEx.SwitchToThread(Dispatcher);

                //Apply all UI change
                HasInheritance = hasAncestorsRepresentation;
                FirstAncestorName = ancestorRepresentation;
                // In show-only-checked mode the checkbox is never editable, whatever the access
                // rights allow.
                IsCheckable = isCheckable && !Presenter.ShowOnlyCheckedEntities;
                IsAcceptedUser = isAcceptedUser;
                FirstAncestorImage = firstAncestorImage;

                // This stays null when there is no access view or partition, so the existing
                // partial state is kept.
                if (isPartialChecked != null)
                {
                    IsPartialChecked = isPartialChecked.Value;
                }

                if (accessView != null)
                {
                    // In show-only-checked mode, an item with neither a full nor a partial check
                    // leaves the tree.
                    if (Presenter.ShowOnlyCheckedEntities && !IsChecked && !IsPartialChecked)
                    {
                        // In this case, this item should not be visible,
                        // so let's remove it
                        accessView.RemoveItem(this);
                    }
                    accessView.StopRefresh();
                }
            });
        }

        /// <summary>
        /// Called when [is checked property needs coercion].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected override bool OnIsPartialCheckedCoerceValue(bool value)
        {
            // No coercion is applied; the value is kept as set, overriding the base behaviour.
            return value;
        }

        /// <summary>
        /// Called when partition admin state changed.
        /// </summary>
        protected internal void OnIsPartitionAdminChanged()
        {
            //If the item is refreshing, we don't do anything
            if (this.IsRefreshing || m_isInternalPartitionAdminCheck)
            {
                return;
            }
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition partition = this.Partition;
            if (partition != null)
            {
                // Access is added for the privileged entity before the view recomputes the
                // partition.
                partition.AddUserAccess(this.PrivilegedEntity.EntityGuid);

                // Get access information
                var accessView = (Presenter.Provider as EntityBrowserAccessRightsView);
                if (accessView != null)
                {
                    accessView.UpdatePartition(Partition, true, true);
                }
            }
        }

        /// <summary>
        /// Called when [is checked property needs coercion].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected override bool OnIsCheckedCoerceValue(bool value)
        {
            // No coercion is applied; the checked value is kept as set.
            return value;
        }

        /// <summary>
        /// Removes the partial check.
        /// </summary>
        protected override void RemovePartialCheck()
        {
        }

        /// <summary>
        /// Processes the partition access action.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        /// <param name="partition">The partition.</param>
        /// <param name="view">The view.</param>
        protected virtual void ProcessPartitionAccessAction(bool isChecked, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition partition, EntityBrowserAccessRightsView view)
        {
            if (isChecked)
            {
                this.Partition.AddUserAccess(this.PrivilegedEntity.EntityGuid);
            }
            else
            {
                this.Partition.RemoveUserAccess(this.PrivilegedEntity.EntityGuid);
            }

            // The view is updated after the access is written, so it reflects the new state.
            view.UpdatePartitionCheckState(partition, isChecked, this);
        }

        /// <summary>
        /// Processes the check state change.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        private async System.Threading.Tasks.Task ProcessCheckStateChange(bool isChecked)
        {
            // The access change runs on the thread pool. Only StartRefresh and StopRefresh are
            // sent to the dispatcher.
            await BrowserItem.ThreadPool.RunAsync(async () =>
            {
                EntityBrowserProvider provider = Presenter.Provider;
                EntityBrowserAccessRightsView view = provider as EntityBrowserAccessRightsView;
                if (view != null)
                {
                    await DispatcherExtensions.SafeInvokeAsync(this.Dispatcher, () =>
                    {
                        view.StartRefresh();
                    });

                    // StopRefresh in the finally block pairs with StartRefresh even if the access
                    // change throws. With no partition, nothing is written, but the pair still
                    // runs.
                    try
                    {
                        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition partition = this.Partition;
                        if (partition != null)
                        {
                            ProcessPartitionAccessAction(isChecked, partition, view);
                        }
                    }
                    finally
                    {
                        await DispatcherExtensions.SafeInvokeAsync(this.Dispatcher, () =>
                        {
                            view.StopRefresh();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Gets the ancestors representation.
        /// </summary>
        /// <param name="partitionAccessInfo">The partition access information.</param>
        /// <returns></returns>
        private string GetAncestorsRepresentation(PartitionAccessInfo partitionAccessInfo, out System.Windows.Media.Imaging.BitmapImage firstAncestorImage)
        {
            // Empty text and a null image mean the item has no inheritance.
            firstAncestorImage = null;

            // An unavailable ancestor replaces the whole list with one localized message and no
            // image.
            if (partitionAccessInfo.HasUnavailableAncestor)
            {
                return Lantedor.Sentinel.Resources.TLanguage.GetString(10871);
            }
            var userGroupGuids = partitionAccessInfo.AccessStateFromUserGroups;
            int userGroupCount = 0;
            StringBuilder userGroupsBuilder = new StringBuilder();

            foreach ( var userGroupGuid in userGroupGuids )
            {
                // Groups that cannot be fetched are skipped and not counted.
                var userGroup = this.Proxy.EntityManager.GetEntity<IBOUserGroup>(userGroupGuid);
                if (userGroup != null)
                {
                    // The privileged entity's own guid is never listed as its own ancestor.
                    if (userGroupGuid.Equals(this.PrivilegedEntity.EntityGuid))
                    {
                        continue;
                    }
                    // Only the first listed group supplies the image. A group of unknown type
                    // gives no image.
                    if (++userGroupCount == 1)
                    {
                        firstAncestorImage = userGroup.Type != EntityType.Unknown ? Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(userGroup.Type.GetSmallImage()) : null;

                        userGroupsBuilder.Append(userGroup.Name);
                        continue;
                    }
                    // For example, groups A, B and C give "A, B, C". An empty list gives "".
                    userGroupsBuilder.Append($", {userGroup.Name}");
                }
            }

            return userGroupsBuilder.ToString();
        }
    }
}
