// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.RecoverPasswordResultAction; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class RecoverPasswordResultAction : UnitRoutableActionResultBase<RecoverPasswordResultAction.RecoverPasswordResultStatus>
    {
        public enum RecoverPasswordResultStatus
        {
            Success,
            Failed,
            AccountBlocked,
            UnitAlreadyOnline
        }
    }
}
