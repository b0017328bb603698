// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.IActionConfigCtl; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// The control that edits the settings of one type of action.
    /// </summary>
    public interface IActionConfigCtl
    {
        bool IsStateValid { get; }

        event EventHandler Modified;

        void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, bool persistedHotAction, EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType);

        RoutableAction RetrieveAction();

        void UpdateAction(RoutableAction action);

        void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType);
    }
}
