// Stand-in for the host's Lantedor.Platform.Windows.Controls.HomePage.Resources.UserHomeItem; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Synergis.Windows.Data.Tasks;

namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    /// <summary>
    /// An entry of a saved task tree: a section (private or public), a folder or a task.
    /// </summary>
    public class UserHomeItem : IUserHomeItem
    {
        public static readonly Guid PrivateHomeItemSectionId = Guid.NewGuid();

        public static readonly Guid PublicHomeItemSectionId = Guid.NewGuid();

        UserHomeItem(Guid id, string name, HomeItemType type)
        {
            Id = id;
            Name = name;
            HomeItemType = type;
        }

        /// <summary>
        /// A folder with the entries made for its children.
        /// </summary>
        public UserHomeItem(IFolderItem folder, List<UserHomeItem> children)
            : this(folder.Guid, folder.Name, HomeItemType.TaskGroup)
        {
            children.ForEach(Children.Add);
        }

        public UserHomeItem(Guid parent, IFolderItem folder)
            : this(folder.Guid, folder.Name, HomeItemType.TaskGroup)
        {
        }

        public UserHomeItem(Guid parent, IUserTask task)
            : this(task.Guid, task.Name, HomeItemType.Task)
        {
        }

        public UserHomeItem(Guid parent, IBOUserTask task)
            : this(task.EntityGuid, task.Name, HomeItemType.Task)
        {
        }

        public Guid Id { get; set; }

        public string Name { get; }

        public HomeItemType HomeItemType { get; set; }

        public bool IsSelected { get; set; }

        public bool IsExpanded { get; set; }

        public ObservableCollection<IUserHomeItem> Children { get; } = new ObservableCollection<IUserHomeItem>();

        public static UserHomeItem CreatePrivate() => new UserHomeItem(PrivateHomeItemSectionId, null, HomeItemType.TaskGroup);

        public static UserHomeItem CreatePublic() => new UserHomeItem(PublicHomeItemSectionId, null, HomeItemType.TaskGroup);
    }
}
