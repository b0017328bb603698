// Stand-in for the host's Lantedor.Platform.Interfaces.Home.IUserHomeItem; the host is not shipped.
using System;
using System.Collections.ObjectModel;

namespace Lantedor.Platform.Interfaces.Home
{
    /// <summary>
    /// An item of the home page: a task, a task folder or a section.
    /// </summary>
    public interface IUserHomeItem
    {
        Guid Id { get; }

        HomeItemType HomeItemType { get; set; }

        ObservableCollection<IUserHomeItem> Children { get; }
    }
}
