// Stand-in for the host's Lantedor.Workspace.Tasks.ITaskTemplateItem; the host is not shipped.
using System;

namespace Lantedor.Workspace.Tasks
{
    /// <summary>
    /// A home item made from a saved task.
    /// </summary>
    public interface ITaskTemplateItem
    {
        Guid EntityGuid { get; }
    }
}
