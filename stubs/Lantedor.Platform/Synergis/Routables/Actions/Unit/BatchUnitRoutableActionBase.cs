// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.BatchUnitRoutableActionBase; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    /// <summary>
    /// An action sent to a batch of units.
    /// </summary>
    public class BatchUnitRoutableActionBase : ActionBase
    {
        public BatchUnitRoutableActionBase(string actionType, IEnumerable<Guid> units)
        {
            ActionType = actionType;
            Units = new List<Guid>(units);
        }

        public string ActionType { get; }

        public IReadOnlyList<Guid> Units { get; }
    }
}
