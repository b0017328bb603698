// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.PasswordChangeAttempt; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Unit
{
    /// <summary>
    /// One recorded attempt to change a unit's password.
    /// </summary>
    public class PasswordChangeAttempt
    {
    }
}
