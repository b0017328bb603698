// Stand-in for the host's component manager of the workspace (IWorkspace.Components); the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    public interface IComponentManager
    {
        IEnumerable<object> this[Guid componentType] { get; }

        /// <summary>
        /// The components of that kind which are a T.
        /// </summary>
        IEnumerable<T> Get<T>(Guid componentType);
    }
}
