// Stand-in for the host's Lantedor.Workspace.UserControls.ExistingTask; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Workspace.UserControls
{
    /// <summary>
    /// Base of the home page's task sections: the items shown (Tasks) and all items of the current folder
    /// (AllTasks), the folder shown, the proxy subscriptions, and moving tiles by drag and drop.
    /// </summary>
    public class ExistingTask : UserControl
    {
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(ExistingTask), new PropertyMetadata(false));

        readonly object m_lock = new object();
        Point m_dragStart;

        public IWorkspace Workspace { get; private set; }

        public IDatastoreProxy Proxy => Workspace?.Proxy;

        public IHomeService HomeService => Workspace?.Services.Get<IHomeService>();

        public ObservableCollection<IUserHomeItem> Tasks { get; } = new ObservableCollection<IUserHomeItem>();

        public ObservableCollection<IUserHomeItem> AllTasks { get; } = new ObservableCollection<IUserHomeItem>();

        public Guid CurrentFolderGuid { get; set; }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public bool IsAvailable { get; protected set; }

        public bool IsSortedByType { get; set; }

        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            RefreshAvailability();
            SubscribeProxyEvents();
        }

        public virtual void RefreshData(Guid folderToLoad)
    {
        CurrentFolderGuid = folderToLoad;
    }

        protected virtual void RefreshAvailability()
        {
            IsAvailable = true;
        }

        protected virtual bool CanMoveItems()
        {
            return false;
        }

        protected virtual void SubscribeProxyEvents()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
                Proxy.LoggingOff += OnProxyLoggingOff;
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        protected virtual void UnsubscribeProxyEvents()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
                Proxy.LoggingOff -= OnProxyLoggingOff;
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        protected virtual void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            RefreshAvailability();
            RefreshData(Guid.Empty);
        }

        protected virtual void OnProxyLoggingOff(object sender, LoggingOffEventArgs e)
        {
            UnregisterTasks();
            Tasks.Clear();
            AllTasks.Clear();
        }

        protected virtual void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
        }

        /// <summary>
        /// Gives the items to the home page's search, under the group name.
        /// </summary>
        protected void RegisterTasks(List<IUserHomeItem> items, string groupName, HomeGroupPriorities priority)
        {
        }

        protected void UnregisterTasks()
        {
        }

        /// <summary>
        /// Sorts the shown items by type (folders first) or by name.
        /// </summary>
        protected void ApplySort(bool descending)
        {
            var sorted = IsSortedByType ? Tasks.OrderBy(t => t.HomeItemType).ToList() : Tasks.ToList();
            if (descending)
            {
                sorted.Reverse();
            }

            Tasks.Clear();
            foreach (var item in sorted)
            {
                Tasks.Add(item);
            }
        }

        protected void SafeAdd<T>(List<T> list, T item)
        {
            lock (m_lock)
            {
                list.Add(item);
            }
        }

        protected void SafeClear<T>(List<T> list)
        {
            lock (m_lock)
            {
                list.Clear();
            }
        }

        protected List<T> SafeCopy<T>(List<T> list)
        {
            lock (m_lock)
            {
                return new List<T>(list);
            }
        }

        protected void OnTasksPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_dragStart = e.GetPosition(null);
        }

        /// <summary>
        /// Drags the tile under the mouse when the section lets items move.
        /// </summary>
        protected void OnTasksPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var offset = m_dragStart - e.GetPosition(null);
            if (e.LeftButton == MouseButtonState.Pressed && CanMoveItems() &&
                (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance) &&
                (e.OriginalSource as FrameworkElement)?.DataContext is IUserHomeItem item)
            {
                DragDrop.DoDragDrop((DependencyObject)sender, item, DragDropEffects.Move);
            }
        }
    }
}
