// Stand-in for the host's Lantedor.Synergis.Routables.Actions.RoutableAction; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class RoutableAction
    {
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Every entity the action is sent to.
        /// </summary>
        public IList<Guid> AllRecipients { get; } = new List<Guid>();
    }
}
