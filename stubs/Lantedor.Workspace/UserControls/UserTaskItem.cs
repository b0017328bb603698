// Stand-in for the host's Lantedor.Workspace.UserControls.UserTaskItem; the host is not shipped.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;

namespace Lantedor.Workspace.UserControls
{
    /// <summary>
    /// A saved task of the home page; opening it opens the task.
    /// </summary>
    public class UserTaskItem : IUserHomeItem
    {
        public UserTaskItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IPageService pageService, IBOUserTask task, ImageSource image, int logicalId)
        {
            Id = task.EntityGuid;
            Image = image;
            LogicalId = logicalId;
            HomeItemType = HomeItemType.Task;
        }

        public Guid Id { get; }

        public ImageSource Image { get; }

        public int LogicalId { get; }

        public HomeItemType HomeItemType { get; set; }

        public ObservableCollection<IUserHomeItem> Children { get; } = new ObservableCollection<IUserHomeItem>();
    }
}
