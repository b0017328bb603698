// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapInstance; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map shown in the workspace.
    /// </summary>
    public interface IMapInstance
    {
        IMapEngine MapEngine { get; }

        Guid MapId { get; set; }

        IList<IMapObject> GetMapObjects();
    }
}
