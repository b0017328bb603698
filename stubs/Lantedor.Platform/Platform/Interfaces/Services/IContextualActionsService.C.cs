// Stand-in for the host's Lantedor.Platform.Interfaces.Services.IContextualActionsService; the host is not shipped.
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Platform.Interfaces.Services
{
    public partial interface IContextualActionsService
    {
    }
}
