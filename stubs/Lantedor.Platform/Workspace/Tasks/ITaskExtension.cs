// Stand-in for the host's Lantedor.Workspace.Tasks.ITaskExtension; the host is not shipped.
using System;

namespace Lantedor.Workspace.Tasks
{
    /// <summary>
    /// A task type a module registered.
    /// </summary>
    public interface ITaskExtension
    {
        Guid Id { get; }

        bool IsValid { get; }
    }
}
