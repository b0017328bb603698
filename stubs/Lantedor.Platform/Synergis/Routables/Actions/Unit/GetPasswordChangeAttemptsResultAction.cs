// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.GetPasswordChangeAttemptsResultAction; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class GetPasswordChangeAttemptsResultAction : UnitRoutableActionResultBase<GetPasswordChangeAttemptsResult>
    {
    }
}
