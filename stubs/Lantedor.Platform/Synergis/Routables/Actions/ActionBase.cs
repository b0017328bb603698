// Stand-in for the host's Lantedor.Synergis.Routables.Actions.ActionBase; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    /// <summary>
    /// A routable action; a result action carries the RequestId of the action it answers.
    /// </summary>
    public abstract class ActionBase : Routable
    {
        public Guid RequestId { get; set; } = Guid.NewGuid();
    }
}
