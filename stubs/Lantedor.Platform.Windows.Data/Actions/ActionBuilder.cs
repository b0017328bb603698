// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.ActionBuilder; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// Builds blank actions and finds the descriptions of custom action types.
    /// </summary>
    public static class ActionBuilder
    {
        public static RoutableAction Build(ActionType actionType)
        {
            return new RoutableAction { ActionType = actionType };
        }

        public static CustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType)
        {
            return new CustomActionTypeDescriptor { Id = customActionType };
        }
    }
}
