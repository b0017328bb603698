/*
 * Builds and manages a WPF tree of user tasks, split into a private section and a public section
 * and filtered to a caller-supplied set of task types and sub types. Initialize stores the
 * workspace and the filter, reads the two privileges that decide which sections appear, and then
 * calls RefreshAllTasks. RefreshAllTasks rebuilds both sections from the user's layout XML, the
 * home service's folder hierarchies and an entity query for all user tasks. Folders are expanded
 * recursively through GetChildOfChild(IFolderItem), AddChildItem and AddItems, and each task
 * placed inside a folder is recorded in m_createdTasks so it is not added again as a loose task.
 * User selections raise SelectionChanged, while SelectDashboard selects an item in code and
 * OnSelectedItemChanged ignores that change.
 */
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Resources;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DashboardTaskBrowser.xaml
    /// </summary>
    public partial class DashboardTaskBrowser : UserControl
    {
        /// <summary>
        /// The sections shown as the tree's roots. RefreshAllTasks clears and refills this
        /// collection rather than replacing it.
        /// </summary>
        public static readonly DependencyProperty DisplayedFoldersProperty =
            DependencyProperty.Register("DisplayedFolders", typeof(ObservableCollection<IUserHomeItem>), typeof(DashboardTaskBrowser));

        public ObservableCollection<IUserHomeItem> DisplayedFolders
        {
            get => (ObservableCollection<IUserHomeItem>)GetValue(DisplayedFoldersProperty);
            set => SetValue(DisplayedFoldersProperty, value);
        }

        /// <summary>
        /// Filled on the first access to HomeService and null until then.
        /// </summary>
        IHomeService m_homeService;
        /// <summary>
        /// Private tasks deserialized from the current user's layout XML. They are refilled on each
        /// permitted refresh and are also searched by AddChildItem when folders are expanded.
        /// </summary>
        readonly List<IUserTask> m_privateTasks = new List<IUserTask>();
        /// <summary>
        /// IDs of tasks already placed inside a folder. Each section's build clears it first, so a
        /// task placed in a private folder can still appear as a loose public task, and the
        /// reverse.
        /// </summary>
        readonly List<Guid> m_createdTasks = new List<Guid>();
        /// <summary>
        /// Read once in Initialize. These flags decide whether each section is filled, whether it
        /// is added to DisplayedFolders and whether GetAllHomeItems searches it.
        /// </summary>
        bool m_managePrivateTaskGranted;
        bool m_viewPublicTaskGranted;

        public DashboardTaskBrowser()
        {
            // The collection is created before InitializeComponent, so it already exists when the
            // XAML content is loaded.
            DisplayedFolders = new ObservableCollection<IUserHomeItem>();
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Handles tree selection changes. IsSelectionValid filters out null and the section
        /// headers, so this handler only sets SelectedTreeViewItem to a task or folder item, and it
        /// raises SelectionChanged with null event args.
        /// </summary>
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Set by SelectUserHomeItem while it assigns IsSelected. A programmatic selection
            // therefore neither updates SelectedTreeViewItem nor raises SelectionChanged here.
            if (m_ignoreSelectionChangeEvents)
            {
                return;
            }
            // Anything that is not a UserHomeItem becomes null here and is rejected below.
            var homeItem = e.NewValue as UserHomeItem;
            if (IsSelectionValid(homeItem))
            {
                SelectedTreeViewItem = homeItem;
                SelectionChanged?.Invoke(this, null);
            }
        }


        /// <summary>
        /// Holds the last valid item the user chose in the tree. Selection through SelectDashboard
        /// does not update it.
        /// </summary>
        public static readonly DependencyProperty SelectedTreeViewItemProperty =
            DependencyProperty.Register("SelectedTreeViewItem", typeof(UserHomeItem), typeof(DashboardTaskBrowser));

        public UserHomeItem SelectedTreeViewItem
        {
            get => (UserHomeItem)GetValue(SelectedTreeViewItemProperty);
            set => SetValue(SelectedTreeViewItemProperty, value);
        }


        /// <summary>
        /// Gets or sets the UserTaskHelper.
        /// </summary>
        private UserTaskHelper TaskHelper { get; set; }

        /// <summary>
        /// Gets or sets the task types and their supported sub types.
        /// </summary>
        private IDictionary<Guid, List<Guid>> TaskTypes { get; set; }

        /// <summary>
        /// Gets or sets the current workspace.
        /// </summary>
        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Gets the home service.
        /// </summary>
        private IHomeService HomeService
        {
            // Resolved lazily from the workspace services. Initialize must have set Workspace
            // before the first access, or Workspace.Services throws a NullReferenceException.
            get
            {
                if (m_homeService == null)
                {
                    m_homeService = Workspace.Services.Get<IHomeService>();
                }
                return m_homeService;
            }
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskType">Type of the task.</param>
        /// <param name="taskSubType">The task sub type.</param>
        public void Initialize(IWorkspace workspace, Guid taskType, Guid taskSubType)
        {
            // Wraps a single type and sub type into the one-entry filter the other overload
            // expects. For example, type A with sub type S shows only tasks whose TaskType is A
            // and whose TaskSubType is S.
            Initialize(workspace, new Dictionary<Guid, List<Guid>> { { taskType, new List<Guid> { taskSubType } } });
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskTypes">The dic for the task type and its expected Sub types</param>
        public void Initialize(IWorkspace workspace, IDictionary<Guid, List<Guid>> taskTypes)
        {
            Workspace = workspace;
            TaskTypes = taskTypes;
            // Both privileges are read only here, so a later change is not seen until Initialize
            // runs again.
            m_managePrivateTaskGranted = workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks);
            m_viewPublicTaskGranted = workspace.Privileges.HasPrivilege(Privilege.ViewUserTasks);
            TaskHelper = new UserTaskHelper(Workspace);
            // Must come last, because the refresh uses TaskTypes, the privilege flags, Workspace
            // and TaskHelper, all set above.
            RefreshAllTasks();
        }

        /// <summary>
        /// True only while SelectUserHomeItem is assigning IsSelected.
        /// </summary>
        bool m_ignoreSelectionChangeEvents;

        /// <summary>
        /// Refreshes all tasks.
        /// </summary>
        public void RefreshAllTasks()
        {
            DisplayedFolders.Clear();
            var privateHomeItem = UserHomeItem.CreatePrivate();
            var publicHomeItem = UserHomeItem.CreatePublic();

            InitializePrivateTasks(privateHomeItem, TaskTypes);
            InitializePublicTasks(publicHomeItem, TaskTypes);
            // Both sections start expanded. A section without its privilege is still created, but
            // it stays empty because its Initialize method returns early, and it is never added
            // below.
            publicHomeItem.IsExpanded = true;
            privateHomeItem.IsExpanded = true;           

            // The private section is added first, so it appears above the public one when both are
            // allowed.
            if (m_managePrivateTaskGranted)
            {
                DisplayedFolders.Add(privateHomeItem);
            }
            if (m_viewPublicTaskGranted)
            {
                DisplayedFolders.Add(publicHomeItem);
            }
        }

        /// <summary>
        /// Select the dashboard homeitem based on the given dashboardId.
        /// </summary>
        /// <param name="dashboardId">The dashboard id.</param>
        public void SelectDashboard(Guid dashboardId)
        {
            // Nothing is displayed yet, for example before Initialize, so there is nothing to
            // select.
            if (DisplayedFolders == null || DisplayedFolders.Count == 0)
            {
                return;
            }
            // The tree gets focus before the search, even when no item matches the ID.
            m_tvTaskGroups.Focus();
            // Only direct children of the sections are searched, so a dashboard nested inside a
            // folder is not found and nothing is selected.
            foreach (var homeItem in GetAllHomeItems())
            {
                // The cast assumes each section child is a UserHomeItem, as RefreshAllTasks
                // creates them.
                var item = (UserHomeItem)homeItem;
                if (item.Id == dashboardId)
                {
                    SelectUserHomeItem(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Accepts only real items. Null, an empty ID and the IDs of the private and public section
        /// headers are all rejected.
        /// </summary>
        private static bool IsSelectionValid(UserHomeItem selectedItem)
        {
            if (selectedItem == null)
            {
                return false;
            }

            if (selectedItem.Id == Guid.Empty || selectedItem.Id == UserHomeItem.PrivateHomeItemSectionId || selectedItem.Id == UserHomeItem.PublicHomeItemSectionId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the direct children of each permitted section, private first and then public. A
        /// missing or empty section contributes nothing.
        /// </summary>
        private List<IUserHomeItem> GetAllHomeItems()
        {
            var items = new List<IUserHomeItem>();
            if (DisplayedFolders == null || DisplayedFolders.Count == 0)
            {
                return items;
            }

            if (m_managePrivateTaskGranted)
            {
                // Sections are found by their fixed section IDs, not by their position in
                // DisplayedFolders.
                var privateItems = DisplayedFolders.FirstOrDefault(x => x.Id == UserHomeItem.PrivateHomeItemSectionId)?.Children;
                if (privateItems != null && privateItems.Any())
                {
                    items.AddRange(privateItems);
                }
            }

            if (m_viewPublicTaskGranted)
            {
                var publicItems = DisplayedFolders.FirstOrDefault(x => x.Id == UserHomeItem.PublicHomeItemSectionId)?.Children;
                if (publicItems != null && publicItems.Any())
                {
                    items.AddRange(publicItems);
                }
            }
            return items;
        }

        private void SelectUserHomeItem(UserHomeItem homeItem)
        {
            // The flag is raised around the assignment, so a selection change raised synchronously
            // by it is ignored in OnSelectedItemChanged.
            m_ignoreSelectionChangeEvents = true;
            homeItem.IsSelected = true;
            m_ignoreSelectionChangeEvents = false;
        }

        /// <summary>
        /// Gets the public and private task group.
        /// </summary>
        /// <value>The public and private task group.</value>
        private List<IFolderItem> PublicAndPrivateTaskGroup
        {
            // Builds a new combined list on every access, with private groups first. A null group
            // collection from the home service is treated as empty.
            get
            {
                var groups = new List<IFolderItem>();
                if (HomeService.PrivateTaskGroup != null)
                {
                    groups.AddRange(HomeService.PrivateTaskGroup);
                }

                if (HomeService.PublicTaskGroup != null)
                {
                    groups.AddRange(HomeService.PublicTaskGroup);
                }
                return groups;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has tasks to show.
        /// </summary>
        /// <value>
        ///   <c>true</c> if there are tasks; otherwise, <c>false</c>.
        /// </value>
        public bool HasTasks { get; set; }

        /// <summary>
        /// Initiate the user private tasks
        /// </summary>
        ///<param name="privateSection">Private section</param>
        ///<param name="taskTypes">Task type</param>
        private void InitializePrivateTasks(UserHomeItem privateSection, IDictionary<Guid, List<Guid>> taskTypes)
        {
            // Without the privilege, the private section is left empty.
            if (!this.m_managePrivateTaskGranted)
            {
                return;
            }

            // Private tasks come from the current user's layout XML, not from an entity query as
            // public tasks do.
            var layouts = UserLayouts.Deserialize(Workspace.Proxy.EntityManager.CurrentUser.XmlLayouts);

            // m_createdTasks is cleared together with the private list, so the duplicate check
            // below sees only tasks placed during this build. The foreach casts each layout entry
            // to UserTask.
            lock (this.m_privateTasks)
            {
                this.m_privateTasks.Clear();
                this.m_createdTasks.Clear();
                foreach (UserTask task in layouts.PrivateTasks)
                {
                    this.m_privateTasks.Add(task);
                }
            }

            // If no home service can be resolved, the private section gets no folders and no
            // tasks.
            if (HomeService != null)
            {
                HomeService.BuildPrivateTreeViewHierarchy();

                // Root folders are added here in name order. Nested folders arrive through
                // GetChildOfChild, which also records in m_createdTasks each task placed inside a
                // folder.
                foreach (var privateTaskGroup in HomeService.PrivateTaskGroup.OrderBy(i => i.Name))
                {
                    if (privateTaskGroup.Parent == Guid.Empty)
                    {
                        var item = GetChildOfChild(privateTaskGroup);
                        privateSection.Children.Add(new UserHomeItem(privateTaskGroup, item));
                    }
                }

                foreach (var privateTask in m_privateTasks.OrderBy(i => i.Name))
                {
                    // A loose task is shown only if its type is a key of the filter, its sub type
                    // is listed for that type, and it was not already placed in a folder. For
                    // example, with the filter {A: [S1]}, a task of type A and sub type S2 is
                    // skipped, and so is an A/S1 task already under a folder.
                    if (taskTypes.Keys.Contains(privateTask.TaskType) && taskTypes[privateTask.TaskType].Contains(privateTask.TaskSubType)
                        && !this.m_createdTasks.Contains(privateTask.Guid))
                    {
                        var privateTaskHome = new UserHomeItem(privateSection.Id, privateTask);
                        privateSection.Children.Add(privateTaskHome);
                        this.HasTasks = true;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the public tasks and their folders.
        /// </summary>
        /// <param name="publicSection">The public section.</param>
        /// <param name="taskTypes">Task type.</param>
        private void InitializePublicTasks(UserHomeItem publicSection, IDictionary<Guid, List<Guid>> taskTypes)
        {
            if (!m_viewPublicTaskGranted)
            {
                return;
            }

            // Cleared again so that IDs recorded during the private build do not block public
            // tasks; only folder placements from the public build count below.
            this.m_createdTasks.Clear();
            HomeService.BuildPublicTreeViewHierarchy();

            // Only root folders, those whose Parent is Guid.Empty, are added directly, in name
            // order. Their nested content comes from GetChildOfChild.
            foreach (var publicTaskGroup in HomeService.PublicTaskGroup.OrderBy(i => i.Name))
            {
                if (publicTaskGroup.Parent == Guid.Empty)
                {
                    var items = GetChildOfChild(publicTaskGroup);
                    publicSection.Children.Add(new UserHomeItem(publicTaskGroup, items));
                }
            }

            // IDs of every user task returned by the entity query. Each one is filtered below by
            // type, sub type and the View privilege on that entity.
            var taskIds = this.PrefetchUserTasks();

            // Get all public tasks
            var homes = new List<UserHomeItem>();
            foreach (var taskId in taskIds)
            {
                // Tasks already placed under a public folder are skipped.
                if (!this.m_createdTasks.Contains(taskId))
                {
                    var publicTask = Workspace.Proxy.EntityManager.GetEntity<IBOUserTask>(taskId);
                    // A task that cannot be loaded is skipped, as is one the user may not view or
                    // whose type and sub type are outside the filter.
                    if (publicTask != null &&
                        taskTypes.Keys.Contains(publicTask.TaskType) && taskTypes[publicTask.TaskType].Contains(publicTask.TaskSubType) &&
                        Workspace.Privileges.HasPrivilege(taskId, EntityAccessLevel.View))
                    {
                        homes.Add(new UserHomeItem(publicSection.Id, publicTask));
                        this.HasTasks = true;
                    }
                }
            }

            // Loose public tasks are appended after the folders, in name order. This happens only
            // when HasTasks is set, and the private build may already have set it.
            if (this.HasTasks)
            {
                publicSection.Children.AddRange(homes.OrderBy(i=>i.Name));
            }
        }

        /// <summary>
        /// Runs two entity queries. The first lists the IDs of all user tasks, and the second
        /// requests Name and Children for those IDs in one batch. The second query's result is
        /// discarded, and a failed or empty first query yields an empty list.
        /// </summary>
        private List<Guid> PrefetchUserTasks()
        {
            List<Guid> entitiesTasksIds = new List<Guid>();

            var result = new EntityTypeQuery();
            result.QueryTypeData.Add(EntityType.UserTask);
            var resultTask = Workspace.Proxy.EntityManager.ExecuteEntityQuery(result);

            if (resultTask.Successful && resultTask.Results.Count > 0)
            {
                entitiesTasksIds.AddRange(resultTask.Results);

                // The flags are combined so the batched query asks for both fields of each task.
                var valid = ValidFlags.Name | ValidFlags.Children;

                var query = new EntityGuidQuery();
                foreach (Guid g in resultTask.Results)
                {
                    query.QueryData.Add(g, new EntityGuidQueryData(g, EntityType.UserTask, valid));
                }
                Workspace.Proxy.EntityManager.ExecuteEntityQuery(query);
            }

            return entitiesTasksIds;
        }

        /// <summary>
        /// Adds the child item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="guid">The unique identifier.</param>
        /// <returns></returns>
        private List<UserHomeItem> AddChildItem(Guid parent, Guid guid)
        {
            // Resolves one child ID of a folder into tree items by checking it against every task
            // group, the private tasks and the public tasks. A match in more than one source adds
            // an item for each, and an ID with no permitted match yields an empty list.
            var childWidget = new List<UserHomeItem>();


            // Include taskgroups too
            foreach (var taskfolder in this.PublicAndPrivateTaskGroup)
            {
                // A matching folder becomes a folder item, and AddItems expands its own children
                // recursively.
                if (guid == taskfolder.Guid)
                {
                    childWidget.AddRange(this.AddItems(parent, taskfolder));
                }
            }

            // A private task only needs to pass the type filter. Each one placed is recorded in
            // m_createdTasks so the loose-task loop skips it.
            foreach (var child in m_privateTasks)
            {
                if (guid == child.Guid)
                {
                    if (TaskTypes.Keys.Contains(child.TaskType) && TaskTypes[child.TaskType].Contains(child.TaskSubType))
                    {
                        HasTasks = true;
                        childWidget.Add(new UserHomeItem(parent, child));
                        m_createdTasks.Add(child.Guid);
                    }
                }
            }

            // Each public task is loaded and checked before its ID is compared, so every call
            // loads all public task entities. A placed task's ID is recorded in m_createdTasks.
            var tasks = TaskHelper.GetPublicTasks();
            foreach (var t in tasks)
            {
                var task = Workspace.Proxy.EntityManager.GetEntity<IBOUserTask>(t);
                if (task != null &&
                    this.Workspace.Privileges.HasPrivilege(t, EntityAccessLevel.View) &&
                    TaskTypes.Keys.Contains(task.TaskType) && TaskTypes[task.TaskType].Contains(task.TaskSubType))
                {
                    if (t == guid)
                    {
                        HasTasks = true;
                        var tmp = new UserHomeItem(parent, task);
                        childWidget.Add(tmp);
                        // If its part of public
                        this.m_createdTasks.Add(tmp.Id);
                    }
                }
            }
            return childWidget;
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="folder">The folder to add this widget to.</param>
        /// <param name="children">The list of children.</param>
        /// <returns></returns>
        private List<UserHomeItem> AddItems(Guid folder, IFolderItem children)
        {
            // Returns a one-element list holding the folder item. Its children, if any, are built
            // by GetChildOfChild and added in name order, which recurses back through AddChildItem
            // for nested folders.
            List<UserHomeItem> items = new List<UserHomeItem>();
            UserHomeItem homeFolder = new UserHomeItem(folder, children);
            items.Add(homeFolder);
            if (children.Children.Count > 0)
            {
                homeFolder.Children.AddRange(GetChildOfChild(children).OrderBy(i=>i.Name));
            }

            return items;
        }

        /// <summary>
        /// Returns the UserHomeItem containing the given ID.
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public IUserHomeItem GetItem(Guid itemId)
        {
            // Every displayed section is searched in order. An empty DisplayedFolders returns null.
            foreach (var folder in DisplayedFolders)
            {
                if (folder.Id == itemId)
                {
                    return folder;
                }
                // Uses the flattening overload, so items at any depth below the section can match.
                List<IUserHomeItem> items = GetChildOfChild(folder);
                var match = items.FirstOrDefault(item => item.Id == itemId);
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the child of child item.
        /// </summary>
        /// <param name="userTaskGroup">The user task group.</param>
        /// <returns></returns>
        public List<IUserHomeItem> GetChildOfChild(IUserHomeItem userTaskGroup)
        {
            // Depth-first flattening in which a task group's descendants are added before the
            // group itself. For a section holding folder F, which contains task T, and a loose
            // task L, the result is T, F, L.
            List<IUserHomeItem> items = new List<IUserHomeItem>();

            foreach (var child in userTaskGroup.Children)
            {
                if (child.HomeItemType == HomeItemType.TaskGroup)
                {
                    items.AddRange(GetChildOfChild(child));
                }

                items.Add(child);
            }
            return items;
        }

        /// <summary>
        /// Builds the tree items for a folder's children and passes the folder's Guid as each
        /// item's parent. Each child ID may yield zero, one or several items from AddChildItem.
        /// </summary>
        private List<UserHomeItem> GetChildOfChild(IFolderItem userTaskGroup)
        {
            List<UserHomeItem> items = new List<UserHomeItem>();

            foreach (var child in userTaskGroup.Children)
            {
                items.AddRange(this.AddChildItem(userTaskGroup.Guid, child));
            }
            return items;
        }
    }
}
