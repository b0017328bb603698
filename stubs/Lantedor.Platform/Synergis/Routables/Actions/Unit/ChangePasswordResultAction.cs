// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.ChangePasswordResultAction; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class ChangePasswordResultAction : UnitRoutableActionResultBase<ChangePasswordResultAction.ChangePasswordResult>
    {
        public enum ChangePasswordResult
        {
            Success,
            Failed,
            Unauthorized,
            InsufficientSecurity,
            NotSupported,
            OperationAlreadyPending,
            UnitOffline
        }
    }
}
