// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Pages.IMappingPage; the host is not shipped.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public partial interface IMappingPage
    {
        event EventHandler CanvasModeChanged;
    }
}
