// Stand-in for the host's Lantedor.Synergis.Windows.Data.Tasks.IFolderItem; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// A folder of saved tasks.
    /// </summary>
    public interface IFolderItem
    {
        Guid Guid { get; }

        string Name { get; }

        Guid Parent { get; }

        List<Guid> Children { get; }
    }
}
