// Stand-in for the host's Lantedor.Workspace.UserControls.UserFolderItem; the host is not shipped.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Home;

namespace Lantedor.Workspace.UserControls
{
    /// <summary>
    /// A task folder of the home page; opening it shows the folder in its section.
    /// </summary>
    public class UserFolderItem : IUserHomeItem
    {
        public UserFolderItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string name, Guid id, ExistingTask section, ImageSource image)
        {
            Name = name;
            Id = id;
            Section = section;
            Image = image;
            HomeItemType = HomeItemType.TaskGroup;
        }

        public Guid Id { get; }

        public string Name { get; }

        public ExistingTask Section { get; }

        public ImageSource Image { get; }

        public HomeItemType HomeItemType { get; set; }

        public ObservableCollection<IUserHomeItem> Children { get; } = new ObservableCollection<IUserHomeItem>();
    }
}
