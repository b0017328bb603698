// Stand-in for the host's Lantedor.Synergis.Routables.Actions.SecurityDeskAction; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions
{
    /// <summary>
    /// An action sent to Security Desk.
    /// </summary>
    public class SecurityDeskAction
    {
    }
}
