/*
 * Recomputes how a workstation's access to a partition is shown as a check box in the access
 * rights browser, and writes check box changes back to the partition. RefreshAsync works on the
 * browser thread pool and reads the partition's access info for the privileged workstation. It
 * then returns to the UI thread to apply the results to the item's check, checkable and partial
 * check state. It brackets this work between the root view's StartRefresh and StopRefresh.
 * ProcessPartitionAccessAction goes the other way, turning a check or uncheck into adding or
 * removing the workstation's access on the partition.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Browser item for partitions in workstation access rights view.
/// </summary>
public abstract class WorkstationAccessRightsBrowserItem : AccessRightBrowserItem
{
    /// <summary>
    /// Dependency property change callback that forwards the change to the item's own
    /// OnIsPartitionAdminChanged handler.
    /// </summary>
    private static void OnPropertyIsPartitionAdminChanged(DependencyObject dep,
                                                          DependencyPropertyChangedEventArgs e)
    {
        // Changes raised on any object that is not a WorkstationAccessRightsBrowserItem are
        // ignored.
        if (dep is not WorkstationAccessRightsBrowserItem item)
        {
            return;
        }

        item.OnIsPartitionAdminChanged();
    }

    /// <summary>
    /// Runs on the browser thread pool, so reading the partition's access info does not block the
    /// UI; every property the view binds to is set after switching back to the Dispatcher.
    /// </summary>
    public async override Task RefreshAsync(bool refreshPartialCheck,
                                            PartitionData partitionData = null)
    {
        await BrowserItem.ThreadPool.RunAsync(async () =>
                                              {
                                                  // Access info is only read when the presenter's
                                                  // provider is the workstation access rights view;
                                                  // otherwise the item keeps its defaults of unchecked
                                                  // and not checkable.
                                                  var rootView = Presenter.Provider as EntityBrowserWorkstationAccessRightsView;
                                                  if (rootView != null)
                                                  {
                                                      await Dispatcher.InvokeAsync(rootView.StartRefresh);
                                                  }

                                                  IsRefreshing = true;

                                                  AccessDefinedThroughUnavailableAncestor = false;

                                                  // By default, the user has no access to the partition; we need to check the actual access right, if the entity is accessible.
                                                  bool isAcceptedUser = false;
                                                  // These defaults hold when there is no view or no
                                                  // partition, so the item then shows no access and
                                                  // cannot be checked.
                                                  bool isCheckable = false;
                                                  bool? isPartiallyChecked = null;

                                                  try
                                                  {
                                                      var partition = Partition;
                                                      if (rootView != null && partition is not null)
                                                      {
                                                          // Get the access right value & permission.
                                                          PartitionAccessInfo partitionInfo = partition.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid);
                                                          isAcceptedUser = partitionInfo.HasAccess;
                                                          // For example, HasAccess true, no unavailable
                                                          // ancestor, CanEditState true but
                                                          // CanUserModifyPartition false gives a checked box
                                                          // that the user cannot change.
                                                          isCheckable = !partitionInfo.HasUnavailableAncestor && partitionInfo.CanEditState && CanUserModifyPartition;

                                                          await Dispatcher.InvokeAsync(() =>
                                                                                       {
                                                                                           // IsCheckable is set to true here before IsChecked
                                                                                           // is assigned; its final value is applied later on
                                                                                           // the UI thread.
                                                                                           IsCheckable = true;
                                                                                           try
                                                                                           {
                                                                                               // Both flags mark the IsChecked assignment as
                                                                                               // internal, and the finally block clears them even
                                                                                               // if the assignment throws.
                                                                                               Presenter.IsCheckingInternal = true;
                                                                                               m_isInternalCheck = true;
                                                                                               IsChecked = isAcceptedUser;
                                                                                           }
                                                                                           finally
                                                                                           {
                                                                                               Presenter.IsCheckingInternal = false;
                                                                                               m_isInternalCheck = false;
                                                                                           }
                                                                                       });

                                                          // When asked, the view first rebuilds its partial
                                                          // check state for this partition, so the lookup
                                                          // below reads current data.
                                                          if (refreshPartialCheck)
                                                          {
                                                              rootView.UpdateTreeWith(Partition, []);
                                                          }

                                                          // A partition counts as partially checked when the
                                                          // root view lists it in PartiallyCheckedPartitions.
                                                          isPartiallyChecked = rootView.PartiallyCheckedPartitions.Contains(partition.EntityGuid);
                                                      }
                                                  }
                                                  finally
                                                  {
                                                      // IsRefreshing is cleared in a finally block so that
                                                      // a failed access lookup does not leave the item
                                                      // marked as refreshing.
                                                      IsRefreshing = false;
                                                  }

                                                  // Back to UI thread
                                                  await TaskEx.SwitchToThread(Dispatcher);

                                                  HasInheritance = false;
                                                  // While the presenter shows only checked entities,
                                                  // no item can be checked or unchecked, whatever the
                                                  // access info says.
                                                  IsCheckable = isCheckable && !Presenter.ShowOnlyCheckedEntities;
                                                  IsAcceptedUser = isAcceptedUser;
                                                  // A null value means no lookup ran, so the previous
                                                  // partial check state is kept.
                                                  if (isPartiallyChecked is not null)
                                                  {
                                                      IsPartialChecked = (bool)isPartiallyChecked;
                                                  }

                                                  if (rootView != null)
                                                  {
                                                      // In show-only-checked mode, an item that ends up
                                                      // neither checked nor partially checked is removed
                                                      // from the view.
                                                      if (Presenter.ShowOnlyCheckedEntities && !IsChecked && !IsPartialChecked)
                                                      {
                                                          rootView.RemoveItem(this);
                                                      }
                                                      // Ends the refresh begun by StartRefresh at the
                                                      // start of this method.
                                                      rootView.StopRefresh();
                                                  }
                                              });
    }

    /// <summary>
    /// Applies a user's check or uncheck to the partition's workstation access list and then lets
    /// the view update the check state of related items.
    /// </summary>
    protected override void ProcessPartitionAccessAction(bool isChecked,
                                                         IBOPartition partition,
                                                         EntityBrowserAccessRightsView view)
    {
        if (isChecked)
        {
            // The change is made on the item's Partition property, keyed by the privileged
            // workstation's entity GUID.
            Partition.AddWorkstationAccess(PrivilegedEntity.EntityGuid);
        }
        else
        {
            Partition.RemoveWorkstationAccess(PrivilegedEntity.EntityGuid);
        }

        // Runs for both checking and unchecking, after the access list has been changed.
        view.UpdatePartitionCheckState(partition, isChecked, this);
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="workspace">Workspace to use.</param>
    /// <param name="presenter">Browser presenter.</param>
    /// <param name="boEntity">Entity to display in browser.</param>
    /// <param name="privilegedEntity">Entity to query from the system config.</param>
    protected WorkstationAccessRightsBrowserItem(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
        : base(workspace, presenter, boEntity, privilegedEntity)
    {
    }
}
