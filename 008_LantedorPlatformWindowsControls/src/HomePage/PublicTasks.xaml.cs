using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;
using Lantedor.Workspace.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using EventArgs = System.EventArgs;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
  /// <summary>
  /// Interaction logic for PublicTasks.xaml
  /// </summary>
  public partial class PublicTasks : ExistingTask
  {
    //=====================================================================
    // Properties
    //=====================================================================
    #region Properties Definitions

    /// <summary>
    /// The folders of the breadcrumb, from the root to the folder shown.
    /// </summary>
    public static readonly DependencyProperty FolderBreadcrumbItemsProperty = DependencyProperty.Register(nameof(FolderBreadcrumbItems), typeof(ObservableCollection<FolderBreadcrumbItem>), typeof(PublicTasks));

    public ObservableCollection<FolderBreadcrumbItem> FolderBreadcrumbItems
    {
      get => (ObservableCollection<FolderBreadcrumbItem>)GetValue(FolderBreadcrumbItemsProperty);
      set => SetValue(FolderBreadcrumbItemsProperty, value);
    }

    /// <summary>
    /// True if the tasks are loaded.
    /// </summary>
    public bool AreTasksLoaded
    {
      get;
      private set;
    }

    #endregion


    //=====================================================================
    // Member variables
    //=====================================================================
    #region Member variables

    private bool                     m_isLoggingOn;

    private readonly List<IFolderItem> m_publicTaskGroups = new List<IFolderItem>();
    private readonly List<Guid> m_existingTasks = new List<Guid>();
    private readonly List<Guid> m_ignoredTasks = new List<Guid>();


    #endregion



    /// <summary>
    /// Constructor.
    /// </summary>
    public PublicTasks()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Builds home item hierarchy.
    /// </summary>
    public void BuildHomeItemHierarchy()
    {
      if (HomeService != null)
      {
        HomeService.BuildPublicHomeItemHierarchy();
      }
    }

    /// <summary>
    /// Refreshes the user tasks list.
    /// </summary>
    /// <param name="folderToLoad">Folder to load after the refresh. The root folder will be automatically selected if the passed id doesn't match any folder.</param>
    public override void RefreshData(Guid folderToLoad)
    {
      // Nothing loads while logged off, during logon, or when the section is unavailable; the
      // logon handler raises this refresh itself, and the check stops a second load from starting
      // inside it.
      if (Workspace == null || Proxy == null || !Proxy.Login.IsLoggedOn || m_isLoggingOn || !IsAvailable)
        return;

      // Unregisters the earlier tasks before the lists are rebuilt, so the groups from the last
      // folder are not kept alongside the new ones.
      UnregisterTasks();

      if (HomeService != null)
      {
        // No checks needed. "Saved tasks" shouldn't cancel the no task if the folder moved or doesn't exist anymore. Bring the user back to the root folder.
        if (!HomeService.PublicTaskGroup.Select(g => g.Guid).Contains(folderToLoad))
        {
          // A folder id that is no longer in the public groups falls back to the root (Guid.Empty)
          // rather than to an empty view.
          folderToLoad = Guid.Empty;
        }

        HomeService.CurrentFolderId = folderToLoad;
      }

      // The id is set before the breadcrumb and the async load run, because both read it to choose
      // the folder.
      CurrentFolderGuid = folderToLoad;
      IsLoading = true;
      Tasks.Clear();
      AllTasks.Clear();
      PrefetchTasks();
      BuildBreadcrumbHeader(folderToLoad);
      // This stays false until the load action runs, so entity events that arrive during the
      // reload are ignored and do not start another refresh.
      AreTasksLoaded = false;
      // The load is not awaited; the list fills later on the dispatcher, and IsLoading shows the
      // loading text until then.
      LoadPublicTasksAsync().FireAndForget();
    }

    /// <summary>
    /// Items can be moved only with the privilege to modify user tasks.
    /// </summary>
    protected override bool CanMoveItems()
    {
      return Workspace.Privileges.HasPrivilege(Privilege.ModifyUserTasks);
    }

    private void OnFolderBreadcrumbItemClicked(object sender, RoutedEventArgs e)
    {
      var us = sender as FrameworkElement;
      // Without a DataContext of type FolderBreadcrumbItem the click does nothing; the sender is
      // assumed to be a FrameworkElement.
      var f = us.DataContext as FolderBreadcrumbItem;

      if (f != null)
      {
        RefreshData(f.FolderId);
      }
    }

    /// <summary>
    /// Creates a back button at the top of the task list.
    /// </summary>
    /// <param name="folderToLoad">Folder that is renderd.</param>
    private void CreateBackButton(Guid folderToLoad)
    {
      // The root shows no back item; instead it makes sure the breadcrumb has exactly one root
      // entry, added only when no entry has the empty id.
      if (folderToLoad == Guid.Empty)
      {
        if (FolderBreadcrumbItems == null)
        {
          FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>();
        }

        if (FolderBreadcrumbItems.Count == 0 || FolderBreadcrumbItems.All(i => i.FolderId != Guid.Empty))
        {
          FolderBreadcrumbItems.Add(new FolderBreadcrumbItem(Guid.Empty, TLanguage.GetString(4905))
          {
            HasNext = false
          });
        }

        return;
      }

      // The back item targets the parent of the current folder; if the folder is not among the
      // groups, no back item is added.
      foreach (IFolderItem folder in SafeCopy(m_publicTaskGroups))
      {
        if (folderToLoad == folder.Guid)
        {
          var item = new UserFolderItem(Workspace, TLanguage.GetString(3959), folder.Parent, this, ImageProvider.GetImageSource(Images.MediumImage.TaskDescriptor_Folder))
          {
            HomeItemType = HomeItemType.BackLink
          };

          Tasks.Add(item);
          return;
        }
      }
    }

    /// <summary>
    /// Builds the path to of the root folder to the selected folder.
    /// </summary>
    /// <param name="taskGroupToLoad">Task to select.</param>
    private void BuildBreadcrumbHeader(Guid taskGroupToLoad)
    {
      // The root has no path, so the breadcrumb is only cleared here and CreateBackButton adds the
      // root entry later.
      FolderBreadcrumbItems?.Clear();
      if (taskGroupToLoad == Guid.Empty)
      {
        return;
      }

      var breadcrumbFolders = new Dictionary<Guid, string>();
      var headerItem        = taskGroupToLoad;
      var taskGroups        = SafeCopy(m_publicTaskGroups);
      // Walks up the parents from the selected folder to the root. The walk stops at an id that
      // is missing from the groups; a repeated id makes Add throw.
      while (headerItem != Guid.Empty)
      {
        var context = taskGroups.Find(x => x.Guid == headerItem);
        if (context == null)
          break;
        breadcrumbFolders.Add(context.Guid, context.Name);
        headerItem = context.Parent;
      }
      // The walk collects leaf to root; reversing gives root to leaf, e.g. leaf C, B, A becomes A,
      // B, C.
      breadcrumbFolders = breadcrumbFolders.Reverse().ToDictionary(i => i.Key, i => i.Value);
      FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>(breadcrumbFolders.Select(i => new FolderBreadcrumbItem(i.Key, i.Value)));

      // Every entry but the last shows a chevron; with three entries the first two have HasNext
      // true.
      FolderBreadcrumbItems.ForEach(i => { i.HasNext = FolderBreadcrumbItems.IndexOf(i) < FolderBreadcrumbItems.Count - 1; });
    }

    /// <summary>
    /// Gets prefetch data
    /// </summary>
    private void PrefetchTasks()
    {
      SafeClear(m_publicTaskGroups);

      UserLayouts rootXmlLayouts;

      // If the current user's layouts do not deserialize, the group list stays empty and only
      // root-level tasks can show.
      rootXmlLayouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
      if (rootXmlLayouts == null)
        return;

      if (HomeService != null)
      {
        foreach (var folderItem in HomeService.PublicTaskGroup)
        {
          SafeAdd(m_publicTaskGroups, folderItem);
        }
      }
    }



    /// <summary>
    /// Checks if the tasks should be enabled or disabled based on privileges.
    /// </summary>
    protected override void RefreshAvailability()
    {
      // Both the view privilege and the feature must be present for the section to be available.
      IsAvailable = Workspace.Privileges.HasPrivilege(Privilege.ViewUserTasks) && FeatureAvailabilityManager.Instance.IsAvailable(new[] { "D39E8EC3-644A-4f70-B94B-F39C7F15F4D5" });
    }

    /// <summary>
    /// Hook up so the module can process the requests asynchronously
    /// </summary>
    protected override void SubscribeProxyEvents()
    {
      base.SubscribeProxyEvents();

      if (Proxy != null)
      {
        Proxy.EntityManager.EntityAdded += OnProxyEntityAdded;
        Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
      }
    }

    protected override void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
    {
      try
      {
        // The flag is reset in finally so an exception during logon cannot leave refreshes blocked
        // for good.
        m_isLoggingOn = true;

        base.OnProxyLoggedOn(sender, e);
      }
      finally
      {
        m_isLoggingOn = false;
      }
    }

    protected override void OnProxyLoggingOff(object sender, LoggingOffEventArgs e)
    {
      AreTasksLoaded = false;
      base.OnProxyLoggingOff(sender, e);
    }

    /// <summary>
    /// Removes the module as a subscribe so it will not process any events anymore.
    /// </summary>
    protected override void UnsubscribeProxyEvents()
    {
      base.UnsubscribeProxyEvents();

      if (Proxy != null)
      {
        Proxy.EntityManager.EntityAdded -= OnProxyEntityAdded;
        Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
      }
    }

    /// <summary>
    /// Handles events for a modified or deleted user task.
    /// </summary>
    protected override void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
    {
      if (Proxy != null && AreTasksLoaded)
      {
        foreach (var entity in e.Updates)
        {
          if (entity.EntityType == EntityType.UserTask)
          {
            foreach (ITaskTemplateItem task in AllTasks)
            {
              // A refresh happens only for a deletion or a rename of a task already shown; other
              // changes to its flags do not rebuild the list.
              if (task.EntityGuid == entity.EntityGuid && ((entity.ValidFlag & ValidFlags.Deleted) == ValidFlags.Deleted || (entity.ValidFlag & ValidFlags.Name) == ValidFlags.Name))
              {
                // The hierarchy is rebuilt first so the refresh reads the updated folders. The
                // break leaves only the inner loop, so more matching updates can refresh again.
                BuildHomeItemHierarchy();
                RefreshData(CurrentFolderGuid);
                break;
              }
            }
          }
        }
      }
    }



    /// <summary>
    /// Handles events for a new user task.
    /// </summary>
    private void OnProxyEntityAdded(object sender, EntityAddedEventArgs e)
    {
      if (Proxy != null && AreTasksLoaded)
      {
        foreach (var entity in e.Updates)
        {
          if (entity.EntityType == EntityType.UserTask)
          {
            BuildHomeItemHierarchy();
            RefreshData(CurrentFolderGuid);
            break;
          }
        }
      }
    }


    /// <summary>
    /// Handles events for a deleted user task.
    /// </summary>
    private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
    {
      if (Proxy != null && AreTasksLoaded)
      {
        foreach (var entity in e.Updates)
        {
          if (entity.EntityType == EntityType.UserTask)
          {
            BuildHomeItemHierarchy();
            RefreshData(CurrentFolderGuid);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Loads the tasks.
    /// </summary>
    /// <remarks>
    /// Note that the EntityExist() calls IBO.Validate() under the hood, 
    /// this is synchronous call so if you feel there will be many entities to validate, we could consider doing this in parallel to avoid all the cost in a single thread
    /// </remarks>
    public async Task LoadPublicTasksAsync(List<Guid> specificTasks = null)
    {
      var tasks = new List<IBOUserTask>();
      var taskGroups = new List<IFolderItem>();
      Action action = () =>
      {
        // A load of specific tasks leaves the flag unchanged, so callers can still see whether the
        // full page was loaded.
        if (specificTasks == null)
        {
          // We only wan to set this to true to the whole page. If we load specific tasks, we need to know if it's set to true or not
          AreTasksLoaded = true;
        }

        SafeClear(m_existingTasks);
        SafeClear(m_ignoredTasks);

        IFolderItem currentFolder = null;

        var taskGroupsList = SafeCopy(m_publicTaskGroups);

        if (CurrentFolderGuid != Guid.Empty)
        {
          // CurrentFolderGuid was already checked against the groups in RefreshData; a folder that
          // is missing here would give a null currentFolder.
          currentFolder = taskGroupsList.Find(x => x.Guid == CurrentFolderGuid);

          if (currentFolder != null)
            AddExistingTasks(currentFolder.Children);
        }

        foreach (var item in taskGroupsList)
        {
          if (item.Parent == CurrentFolderGuid)
          {
            // Build ignore list if the task belongs to a group
            if (currentFolder == null)
            {
              // At the root, any task that sits inside a top-level folder or its subfolders is
              // hidden, so only loose tasks appear beside the folders.
              IgnoreExistingTasks(new List<Guid>(item.Children));
            }
            taskGroups.Add(item);
          }
        }

        // Order of choice: the caller's list, then every user task at the root, then the existing
        // children of the current folder.
        var guids = specificTasks ?? (currentFolder == null ? PrefetchUserTasks().ToList() : SafeCopy(m_existingTasks));

        var ignored = SafeCopy(m_ignoredTasks);

        foreach (var guid in guids)
        {
          var task = Proxy.EntityManager.GetEntity<IBOUserTask>(guid);
          if (task != null)
          {
            var taskType = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;
            var extension = Workspace.TaskExtensions.GetChild(taskType);

            // A task is skipped when its type has no registered extension; the subtype takes
            // precedence over the type when it is set.
            if (extension != null && !ignored.Contains(guid))
              tasks.Add(task);
          }
        }
      };

      // The entity lookups and validation run off the UI thread; only the item creation below goes
      // back to the dispatcher.
      await Task.Run(action);

      await CreateUserHomeItemsAsync(tasks, taskGroups);
    }

    private void AddExistingTasks(List<Guid> currentFolderChilds)
    {
      // Find tasks in current invalide folder
      foreach (Guid guid in currentFolderChilds)
      {
        if (Workspace.Proxy.EntityManager.EntityExist(guid, true))
        {
          SafeAdd(m_existingTasks, guid);
        }
      }
    }

    private void IgnoreExistingTasks(List<Guid> childs)
    {
      List<IFolderItem> taskGroupsList = SafeCopy(m_publicTaskGroups);

      foreach (var child in childs)
      {
        var childItem = taskGroupsList.Find(x => x.Guid == child);
        if (childItem != null)
        {
          // Recurses through nested folders first so that tasks deep in the tree are also ignored.
          // A cycle in the parent links would never end.
          IgnoreExistingTasks(new List<Guid>(childItem.Children));
        }

        if (Workspace.Proxy.EntityManager.EntityExist(child, true))
        {
          SafeAdd(m_ignoredTasks, child);
        }
      }
    }

    private async Task CreateUserHomeItemsAsync(List<IBOUserTask> tasks, List<IFolderItem> taskGroups)
    {
      var pageService = Workspace.Services.Get<IPageService>();
      Action action = () =>
      {
        IsLoading = false;
        Tasks.Clear();

        CreateBackButton(CurrentFolderGuid);

        if (tasks != null)
        {
          foreach (var task in tasks)
          {
            var taskType = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;

            var extension = Workspace.TaskExtensions.GetChild(taskType);

            if (extension != null && extension.IsValid)
            {
              var taskDescriptor = TaskProvider.GetTaskDescriptor(extension.Id);

              if (taskDescriptor != null)
              {
                var item = new UserTaskItem(Workspace, pageService, task, taskDescriptor.Thumbnail, task.LogicalID);
                // Tasks for other application types still go into AllTasks, so they are registered
                // and they trigger refreshes, but they are not shown.
                if (taskDescriptor.SupportedApplications.Contains(Workspace.ApplicationType))
                  Tasks.Add(item);

                AllTasks.Add(item);
              }
            }
          }
        }

        if (taskGroups != null)
        {
          // A folder item is made for every group, but only the direct children of the current
          // folder are shown.
          foreach (IFolderItem taskGroup in SafeCopy(m_publicTaskGroups))
          {
            var item = new UserFolderItem(Workspace, taskGroup.Name, taskGroup.Guid, this, ImageProvider.GetImageSource(Images.LargeImage.TaskDescriptor_Folder));
            if (taskGroups.Any(x => x.Guid == taskGroup.Guid))
              Tasks.Add(item);
            AllTasks.Add(item);
          }
        }

        // Registers every item, including hidden ones, under the saved-tasks group.
        RegisterTasks(AllTasks.ToList(), TLanguage.GetString(4905), HomeGroupPriorities.PublicTasks);

        if (HomeService != null)
        {
          HomeService.Refresh();
          IsSortedByType = HomeService.RetrieveSortedByPublic();
          this.ApplySort(false);
        }
     
      };
      // Create the items
      await DispatcherExtensions.SafeInvokeAsync(Dispatcher, action);
    }

    private List<Guid> PrefetchUserTasks()
    {
      List<Guid> userTasks = new List<Guid>();

      // IMPORTANT: Do not remove. This call forces the user tasks to get downloaded.
      var query = new EntityTypeQuery();
      query.QueryTypeData.Add(EntityType.UserTask);

      var entityTypeQueryResult = Proxy.EntityManager.ExecuteEntityQuery(query);
      // When the query fails or returns nothing, the list is empty and no second query is sent.
      if (entityTypeQueryResult.Successful && entityTypeQueryResult.Results.Count > 0)
      {
        userTasks.AddRange(entityTypeQueryResult.Results);

        var validFlags = ValidFlags.Parent | ValidFlags.Name | ValidFlags.Deleted;
        var entityGuidquery = new EntityGuidQuery();
        foreach (Guid guid in entityTypeQueryResult.Results)
        {
          entityGuidquery.QueryData.Add(guid, new EntityGuidQueryData(guid, EntityType.UserTask, validFlags));
        }

        Proxy.EntityManager.ExecuteEntityQuery(entityGuidquery);
      }
      return userTasks;
    }
  }
}
