// Stand-in for the host's Lantedor.Workspace.IComponentManager; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace
{
    /// <summary>
    /// The workspace's components by kind.
    /// </summary>
    public interface IComponentManager
    {
        /// <summary>
        /// The components of that kind which are a T.
        /// </summary>
        IEnumerable<T> Get<T>(Guid componentType);
    }
}
