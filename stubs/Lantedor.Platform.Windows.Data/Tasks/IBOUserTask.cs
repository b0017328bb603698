// Stand-in for the host's Lantedor.Synergis.Windows.Data.Tasks.IBOUserTask; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// A saved (user) task entity.
    /// </summary>
    public interface IBOUserTask : IBOEntity
    {
        Guid TaskType { get; }

        Guid TaskSubType { get; }
    }
}
