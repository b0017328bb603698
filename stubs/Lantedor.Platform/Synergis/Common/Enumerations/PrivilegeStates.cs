// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.PrivilegeStates; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The state a privilege is set to.
    /// </summary>
    public enum PrivilegeStates
    {
        Grant
    }
}
