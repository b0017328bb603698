// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePropertyBuilder; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePropertyBuilder : IDisposable
    {
        Guid UniqueId { get; }

        void Initialize(IWorkspace workspace);

        ITileProperty CreateView();
    }
}
