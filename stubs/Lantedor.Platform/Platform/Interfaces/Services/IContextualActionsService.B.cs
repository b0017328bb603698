// Stand-in for the host's Lantedor.Platform.Interfaces.Services.IContextualActionsService; the host is not shipped.
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Platform.Interfaces.Services
{
    public partial interface IContextualActionsService
    {
        /// <summary>
        /// The menu items of every action available in the context.
        /// </summary>
        IList<MenuItem> BuildMenuItems(ContextualActionContext context);
    }
}
