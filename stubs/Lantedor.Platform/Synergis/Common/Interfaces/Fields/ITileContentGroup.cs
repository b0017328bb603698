// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.ITileContentGroup; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// The contents a tile shows.
    /// </summary>
    public interface ITileContentGroup
    {
        ITileContent Current { get; }

        IList<ITileContent> Contents { get; }
    }
}
