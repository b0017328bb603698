// Stand-in for the host's Lantedor.Synergis.Routables.Actions.CustomAction; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    /// <summary>
    /// An action of a type that a plug-in defines.
    /// </summary>
    public class CustomAction : RoutableAction
    {
        public Guid CustomActionType { get; set; }
    }
}
