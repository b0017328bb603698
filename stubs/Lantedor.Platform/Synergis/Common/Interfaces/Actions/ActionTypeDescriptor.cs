// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Actions.ActionTypeDescriptor; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    /// <summary>
    /// An action type the action service offers; a custom action also names its custom type.
    /// </summary>
    public class ActionTypeDescriptor
    {
        public ActionType ActionType { get; set; }

        public Guid CustomActionType { get; set; }
    }
}
