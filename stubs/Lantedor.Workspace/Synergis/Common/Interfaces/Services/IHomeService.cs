// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IHomeService; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Windows.Data.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The home page's task folders.
    /// </summary>
    public interface IHomeService
    {
        IList<IFolderItem> PublicTaskGroup { get; }

        Guid CurrentFolderId { get; set; }

        void BuildPublicHomeItemHierarchy();

        void Refresh();

        bool RetrieveSortedByPublic();

        IList<IFolderItem> PrivateTaskGroup { get; }

        void BuildPrivateTreeViewHierarchy();

        void BuildPublicTreeViewHierarchy();

        /// <summary>
        /// Moves the saved task from one folder to another; false when it could not be moved.
        /// </summary>
        bool MoveUserTask(Guid taskId, Guid destinationFolder, Guid sourceFolder);
    }
}
