// Stand-in for the host's state filter of the entity queries (Lantedor.Sentinel.Common.DataSet.EntityQuery); the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// The entity states a query must leave out.
    /// </summary>
    public class StateFilter
    {
        public States MustBeOff { get; private set; }

        public void StateMustBeOff(States states)
        {
            MustBeOff |= states;
        }

        public void StateIsUndefined(States states)
        {
            MustBeOff &= ~states;
        }
    }
}
