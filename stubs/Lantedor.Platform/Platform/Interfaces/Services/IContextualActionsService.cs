// Stand-in for the host's Lantedor.Platform.Interfaces.Services.IContextualActionsService; the host is not shipped.
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Platform.Interfaces.Services
{
    /// <summary>
    /// The workspace service that gives the contextual actions of a context and builds their menu items.
    /// </summary>
    public interface IContextualActionsService
    {
        IList<ContextualActionItem> GetActionItems(ContextualActionGroups group, ContextualActionContext context);

        IList<MenuItem> BuildMenuItems(IList<ContextualActionItem> actionItems, ContextualActionContext context);

        /// <summary>
        /// The menu items of every action available in the context.
        /// </summary>
        IList<MenuItem> BuildMenuItems(ContextualActionContext context);
    }
}
