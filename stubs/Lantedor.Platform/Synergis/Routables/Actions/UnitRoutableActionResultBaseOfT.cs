// Stand-in for the host's Lantedor.Synergis.Routables.Actions.UnitRoutableActionResultBase<TResult>; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions
{
    /// <summary>
    /// The result a unit action sends back.
    /// </summary>
    public abstract class UnitRoutableActionResultBase<TResult> : ActionBase
    {
        public TResult Result { get; set; }
    }
}
