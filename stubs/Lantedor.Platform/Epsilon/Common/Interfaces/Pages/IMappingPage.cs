// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Pages.IMappingPage; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IMappingPage
    {
        CanvasMode CanvasMode { get; }

        event EventHandler CanvasModeChanged;
    }
}
